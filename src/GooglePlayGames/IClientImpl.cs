/*
 * Declares the platform hooks the client relies on: building a platform configuration, creating a
 * token client for a player (optionally reset), and fetching player stats through a native client
 * pointer.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.Multiplayer;
    using GooglePlayGames.Native.PInvoke;
    using System;

    /// <summary>
    /// Abstraction for platform-specific implementations of the platform client.
    /// </summary>
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
