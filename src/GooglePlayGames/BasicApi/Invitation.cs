namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Callback for receiving invitations.
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
