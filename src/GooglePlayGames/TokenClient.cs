namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// A client that can access token server-side.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Retrieves the email address associated with the currently logged in account.
        /// </summary>
        /// <returns>If valid, the email address associated with the currently
        /// logged in account.  Otherwise, null.</returns>
        string GetEmail();

        /// <summary>
        /// Retrieves the email address associated with the currently logged in account.
        /// </summary>
        /// <param name="callback">Otherwise, null.</param>
        void GetEmail(System.Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Retrieves a server authorization code for the currently authenticated player.
        /// </summary>
        /// <returns>If the player is authenticated, then the authorization code, otherwise, null.</returns>
        string GetAccessToken();

        /// <summary>
        /// Gets an ID token for the currently signed in account.
        /// </summary>
        /// <returns>The identifier token.</returns>
        /// <param name="idTokenCallback">Id token callback.</param>
        /// <param name="serverClientId">Server client identifier.</param>
        void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);

        /// <summary>
        /// Sets the rationale for authorization.  This is presented the first time
        /// the account is requested. Should be called before GetAccessToken().
        /// </summary>
        /// <param name="rationale">The rationale displayed to the player.</param>
        void SetRationale(string rationale);
    }
}
