using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's strings by id, with the font and style for labels.
/// </summary>
public static class eTranslate
{
    public static Font activeFont = new Font("Arial");
    public static FontStyle fontStyle = FontStyle.Normal;

    static Dictionary<string, string> strings = new Dictionary<string, string>
    {
        { "TITLE", "Join The Dots" },
        { "PLAY", "Play" },
        { "BEST", "Best" },
        { "THEMES", "Themes" },
        { "GIFTS", "Gifts" },
        { "REWARD", "Reward" },
        { "COLLECT", "Collect" }
    };

    #region PUBLIC

    /// <summary>
    /// The text of id, or id itself when the game has none.
    /// </summary>
    public static string Translate(string id)
    {
        string text;

        return strings.TryGetValue(id, out text) ? text : id;
    }
    #endregion
}
