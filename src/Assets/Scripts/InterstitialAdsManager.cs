/*
 * Manages one interstitial ad from the Google Mobile Ads library and keeps a fresh one loading
 * after each use. init, run as a coroutine, creates the ad, subscribes to its closed and
 * failed-to-load events and requests the first load, yielding a frame between steps; it must
 * finish before showAd or reset is called. Both event handlers clear isShowingAds and request a
 * new load, and reset destroys the ad and runs init again.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

//인터스티셜 광고
public class InterstitialAdsManager : MonoBehaviour
{
    public static InterstitialAdsManager instance;

    InterstitialAd admobAd;
    AdRequest request;

    [NonSerialized]
    public bool isShowingAds;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        isShowingAds = false;
    }

    public System.Collections.IEnumerator init()
    {
        DebugManager.add("Admob : new InterstitialAd");
        admobAd = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

        yield return null;

        DebugManager.add("Admob : add eventHandlers");
        admobAd.AdClosed += HandleAdClosed;
        admobAd.AdFailedToLoad += HandleAdFailedToLoad;

        yield return null;

        DebugManager.add("Admob.loadAdmobAd");
        loadAdmobAd();

        DebugManager.add("admob initialized");

        yield return null;
    }

    public void reset()
    {
        admobAd.Destroy();
        StartCoroutine(init());
    }

    void HandleAdClosed(object _sender, EventArgs _e)
    {
        isShowingAds = false;

        loadAdmobAd();
    }

    void HandleAdFailedToLoad(object _sender, AdFailedToLoadEventArgs _e) {
        isShowingAds = false;

        loadAdmobAd();
    }

    void loadAdmobAd()
    {
        request = new AdRequest.Builder().Build();
        admobAd.LoadAd(request);
    }

    /// <summary>
    /// Shows only a loaded ad; otherwise it requests a load and leaves isShowingAds false. If Show
    /// throws, the ad is rebuilt through reset.
    /// </summary>
    public void showAd()
    {
        if (admobAd.IsLoaded())
        {
            isShowingAds = true;
            try
            {
                admobAd.Show();
            }
            catch
            {
                isShowingAds = false;
                reset();
                DebugManager.add("Admob error");
            }
        }
        else
        {
            loadAdmobAd();

            isShowingAds = false;
        }
    }

}
