/*
 * Shows ads from AdMob, Unity Ads and Chartboost through one persistent instance kept in a static
 * field. Start loads and shows an AdMob top banner, preloads an AdMob interstitial, configures
 * Chartboost caching and initializes Unity Ads. When the requested network has no ad ready, the
 * call falls back to a counter that rotates through the three networks.
 */
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager adsInitializer;
    public bool unityTestMode;

    public string unityId = "UNITY_GAME_ID";
    public string adUnitIdBanner = "ADMOB_BANNER_AD_UNIT_ID";
    public string adUnitIdInterstitial = "ADMOB_INTERSTITIAL_AD_UNIT_ID";

    public BannerView bannerView;
    public InterstitialAd interstitial;
    /// <summary>
    /// Rotation position used only by showInterstitialAdsInCounter; it starts at 0 and is reset
    /// after Chartboost.
    /// </summary>
    private int currentAdCounter;
    public static AdsManager Instance => adsInitializer;

    private void Awake()
    {
        // The first instance to wake becomes the shared one; any later copy destroys its own
        // GameObject.
        if (adsInitializer == null)
        {
            adsInitializer = this;
        }
        else if (adsInitializer != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }


    private void Start()
    {
        RequestBanner();
        Chartboost.setAutoCacheAds(true);
        Chartboost.setMediation(CBMediation.AdMob, "1.0");
        // Skips initialization on platforms without Unity Ads support or when it is already
        // initialized.
        if (!Advertisement.isSupported || Advertisement.isInitialized) return;
        Advertisement.Initialize(unityId, unityTestMode);
    }
    private void RequestBanner()
    {
        bannerView = new BannerView(adUnitIdBanner, AdSize.SmartBanner, AdPosition.Top);
        var request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        showAdmobBannerView();
        requestAdmobInterstitial();
    }
    private void requestAdmobInterstitial()
    {
        // Destroys the previous interstitial before replacing it, so only one AdMob interstitial
        // is held.
        if (interstitial != null)
            interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitIdInterstitial);
        var request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
    public void showAdmobInter()
    {
        // When nothing is loaded, the next network in the rotation is tried instead.
        if (interstitial.IsLoaded())
            interstitial.Show();
        else
        {
            showInterstitialAdsInCounter();
        }
        // Always loads a fresh interstitial, whether or not one was shown; the old one is destroyed.
        requestAdmobInterstitial();
    }
    public void showAdmobBannerView()
    {
        bannerView.Show();
    }

    public void showChartBoostInterstitial()
    {
        Chartboost.showInterstitial(CBLocation.Default);
    }
    public void showUnityAds()
    {
        if(Advertisement.IsReady())
            Advertisement.Show();
        else
        {
            showInterstitialAdsInCounter();
        }

    }
    public void showInterstitialAdsInCounter()
    {
        currentAdCounter++;
        // Starting from 0, successive calls go 1 AdMob, 2 Unity Ads, 3 Chartboost, then reset to
        // 0; any other value also resets and shows AdMob.
        switch (currentAdCounter)
        {
            case 1:
                showAdmobInter();
                break;
            case 2:
                showUnityAds();
                break;
            case 3:
                currentAdCounter = 0;
                showChartBoostInterstitial();
                break;
            default:
                currentAdCounter = 0;
                showAdmobInter();
                break;
        }
    }
}
