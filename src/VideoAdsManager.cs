/*
 * Keeps one ad loaded and shows it on demand. The init coroutine, which must be started before
 * anything else here, creates the ad over three frames, hooks the close and load-failure handlers,
 * then loads. Both handlers clear isShowingAd and load the next ad. showAd shows a loaded ad;
 * otherwise it asks for a load and reports not showing. A Show that throws rebuilds everything
 * through reset.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

//보상형 동영상 광고
public class VideoAdsManager : MonoBehaviour
{
    public static VideoAdsManager instance;

    InterstitialAd videoAd;
    AdRequest request;

    /// <summary>
    /// True from just before Show until the ad closes or fails to load; NonSerialized keeps it out
    /// of the serialized fields.
    /// </summary>
    [NonSerialized]
    public bool isShowingAd;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        isShowingAd = false;
    }

    public System.Collections.IEnumerator init()
    {
        DebugManager.add("Admob : new video ad");
        videoAd = new InterstitialAd("YOUR_ADMOB_VIDEO_UNIT_ID");

        yield return null;

        DebugManager.add("Admob : add video eventHandlers");
        videoAd.AdClosed += HandleAdClosed;
        videoAd.AdFailedToLoad += HandleAdFailedToLoad;

        yield return null;

        DebugManager.add("Admob.loadVideoAd");
        loadVideoAd();

        DebugManager.add("admob video initialized");

        yield return null;
    }

    public void reset()
    {
        // Needs init to have run first: with videoAd still null this throws.
        videoAd.Destroy();
        StartCoroutine(init());
    }

    void HandleAdClosed(object _sender, EventArgs _e)
    {
        isShowingAd = false;

        loadVideoAd();
    }

    void HandleAdFailedToLoad(object _sender, AdFailedToLoadEventArgs _e)
    {
        isShowingAd = false;

        loadVideoAd();
    }

    void loadVideoAd()
    {
        request = new AdRequest.Builder().Build();
        videoAd.LoadAd(request);
    }

    public bool isReady()
    {
        // False until init has created the ad, so callers may ask at any time.
        return videoAd != null && videoAd.IsLoaded();
    }

    public void showAd()
    {
        if (isReady())
        {
            isShowingAd = true;
            try
            {
                videoAd.Show();
            }
            catch
            {
                isShowingAd = false;
                reset();
                DebugManager.add("Admob video error");
            }
        }
        else
        {
            // Before init there is no ad to load, so only the flag is cleared.
            if (videoAd != null)
                loadVideoAd();

            isShowingAd = false;
        }
    }
}
