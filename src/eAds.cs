using System;
using Ads;

/// <summary>
/// Rewarded videos and interstitials through the ad network. A video watched to the end raises
/// onVideoSuccess, any other end onVideoFailed.
/// </summary>
public static class eAds
{
    public static event Action onVideoSuccess;
    public static event Action onVideoFailed;

    #region PUBLIC

    public static void Initialize()
    {
        AdNetwork.Start();
    }

    public static bool VideoIsReady()
    {
        return AdNetwork.VideoReady();
    }

    public static void VideoShow()
    {
        AdNetwork.ShowVideo(watched =>
        {
            if (watched)
            {
                if (onVideoSuccess != null)
                    onVideoSuccess();
            }
            else if (onVideoFailed != null)
                onVideoFailed();
        });
    }

    public static void InterShow()
    {
        AdNetwork.ShowInterstitial();
    }
    #endregion
}
