namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;
    using GooglePlayGames.OurUtils;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    /// <summary>
    /// Visibility of this event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        ///Hide this event.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Reveal this event.
        /// </summary>
        Revealed = 2,
    }

    /// <summary>
    /// Client for access to Events resources.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Load all of a players events.
        /// </summary>
        /// <param name="source">The source of events, either from cache or network.</param>
        /// <param name="callback">The callback to return the events.</param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Load a specific event.
        /// </summary>
        /// <returns>The event.</returns>
        /// <param name="source">The source of events, either from cache or network.</param>
        /// <param name="eventId">The event identifier.</param>
        /// <param name="callback">The callback to return the event in.</param>
        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event with the specified steps.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment the counter.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
