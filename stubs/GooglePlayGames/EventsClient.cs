// Stand-in for the Play Games plugin's events client: it keeps the count of each event that the
// game increments and answers fetches from those counts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
        string Id { get; }
        ulong CurrentCount { get; }
    }

    public class EventsClient : IEventsClient
    {
        Dictionary<string, ulong> counts = new Dictionary<string, ulong>();

        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            counts.TryGetValue(eventId, out ulong count);
            counts[eventId] = count + stepsToIncrement;
        }

        /// <summary>
        /// The source argument is ignored and the answer is always Success from local counts. The
        /// plugin instead reads from cache or network as source asks.
        /// </summary>
        public void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback) =>
            callback(ResponseStatus.Success, counts.Keys.Select(Get).ToList());

        public void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback) =>
            callback(ResponseStatus.Success, Get(eventId));

        IEvent Get(string eventId)
        {
            counts.TryGetValue(eventId, out ulong count);
            return new Event { Id = eventId, CurrentCount = count };
        }

        class Event : IEvent
        {
            public string Id { get; set; }
            public ulong CurrentCount { get; set; }
        }
    }
}
