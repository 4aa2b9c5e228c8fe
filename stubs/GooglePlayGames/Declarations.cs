// Stand-in for parts of the Play Games plugin that the plugin files under src/ name and no job
// calls: bare declarations, and the namespaces that those files import.
namespace GooglePlayGames
{
    public class PlayGamesUserProfile
    {
        internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl) { }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { }

    public class PlayerStats { }

    public enum ResponseStatus { Success }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.OurUtils { }

namespace GooglePlayGames.BasicApi.Nearby { }

namespace GooglePlayGames.BasicApi.Video { }
