namespace GooglePlayGames
{
    /// <summary>
    /// Callback for report progress operations.
    /// </summary>
    /// <param name="id">Achievement ID.</param>
    /// <param name="progress">Progress value for the achievement.</param>
    /// <param name="callback">Callback to be invoked upon process operation completes.</param>
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
