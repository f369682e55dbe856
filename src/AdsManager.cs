/*
 * Picks which ad network shows an interstitial or rewarded video, and when. Start copies the
 * AdColony ids for the chosen market and sets up Unity Ads and AdColony. ShowAds shows an
 * interstitial only when both the cooldown timer and the location's flag allow it. The two
 * provider cursors rotate so each show prefers a different network, and the other networks are
 * tried as fallbacks. Rewards arrive later, through AdColony, Chartboost or Unity Ads callbacks,
 * and every one of them ends in RewardUser.
 */
using MalbersAnimations.Selector;
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;


public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake. Other scripts reach the manager through this property, which
    /// AdsPeriodically checks before use.
    /// </summary>
    public static AdsManager Instance{ get; private set;}
    /// <summary>
    /// Publisher store pages, one per market, opened by ShowMoreGames.
    /// </summary>
    private string pubLinkAm = "https://www.amazon.com/Apps-Games-Calbetor/s?ie=UTF8&field-brandtextbin=Calbetor%20Games&page=1&rh=n%3A2350149011";
    private string pubLinkIOS = "https://itunes.apple.com/ru/developer/example-developer/id0000000000";
	private string pubLinkGP = "https://play.google.com/store/apps/developer?id=Calbetor+Games";

    /// <summary>
    /// Picks which set of AdColony ids Start copies into the working fields. Also decides through
    /// MarketUsingUnityAds whether Unity Ads is used at all.
    /// </summary>
    public Market market;
    public string adcolonyAppId_GP;
    public string adcolonyZone_GP;
    public string adcolonyZoneV4VC_GP;

    public string adcolonyAppId_Amazon;
    public string adcolonyZone_Amazon;
    public string adcolonyZoneV4VC_Amazon;

    public string adcolonyAppId_AppStore;
    public string adcolonyZone_AppStore;
    public string adcolonyZoneV4VC_AppStore;

    /// <summary>
    /// Unity Ads placements: the V4VC zone for rewarded videos, the default zone for interstitials.
    /// </summary>
    [Space(5)]
    public string unityadsZoneV4VC;
    public string unityadsDefaultZone;

    /// <summary>
    /// Per-location switches that ShowAds reads after the cooldown check.
    /// </summary>
    [Space(5)]
    public bool adsInMainMenu;
    public bool adsInGarage;
    public bool adsInLoading;
    public bool adsAtPause;
    public bool adsAtMissionEnd;
    public bool adsInGame;

    /// <summary>
    /// Rotation cursors that ResetAdsTimer and ShowAdsReward step forward. After Chartboost each
    /// one wraps back to UnityAds.
    /// </summary>
    private Ads curAdsId;
    private Ads curAdsV4VCId;
    

    private string adcolonyAppId;
    private string adcolonyZone;
    private string adcolonyZoneV4VC;


    /// <summary>
    /// Loaded AdColony ads, stored by zone in the OnRequestInterstitial handler and cleared in
    /// OnExpiring. Null means no AdColony ad of that kind is ready.
    /// </summary>
    private AdColony.InterstitialAd _adRegular;
    private AdColony.InterstitialAd _adReward;

    private void Awake(){
        // A second copy is destroyed so the first, kept across scenes by DontDestroyOnLoad, stays
        // the only Instance.
        if(Instance)
            DestroyImmediate(gameObject);
        else{
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
		// The flag written by DisableAds is read back here, so ads stay off on later launches.
		string _hasAds = PlayerPrefs.GetString("nY9Eo5l", string.Empty);
		if (_hasAds == "ssfo75fb")
		{
			adsEnabled = false;
		}
    }
    private void OnEnable(){
		// The handler is attached only while the component is enabled, so Chartboost rewards that
		// finish while it is disabled are not granted.
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }
	private void OnDisable(){
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
    }
    void Start()
    {
        // market definition for platform
        switch (market)
        {
            case Market.GooglePlay:
                adcolonyAppId = adcolonyAppId_GP;
                adcolonyZone = adcolonyZone_GP;
                adcolonyZoneV4VC = adcolonyZoneV4VC_GP;
                break;
            case Market.Amazon:
                adcolonyAppId = adcolonyAppId_Amazon;
                adcolonyZone = adcolonyZone_Amazon;
                adcolonyZoneV4VC = adcolonyZoneV4VC_Amazon;
                break;
            case Market.AppStore:
                adcolonyAppId = adcolonyAppId_AppStore;
                adcolonyZone = adcolonyZone_AppStore;
                adcolonyZoneV4VC = adcolonyZoneV4VC_AppStore;
                break;
        }

        // Unity Ads starts only on Google Play and App Store builds.
        if (MarketUsingUnityAds())
        {
            Advertisement.Initialize(Advertisement.gameId);
        }

        // Initialize adcolony
        if (adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty))
        {
            // AdColony is configured only when the selected market has a non-empty app id, and
            // with both the regular and the reward zone.
            AdColony.Ads.Configure(adcolonyAppId, null, new string[] { adcolonyZone, adcolonyZoneV4VC });
            // A loaded ad is stored by its zone id. An ad from any other zone is ignored.
            AdColony.Ads.OnRequestInterstitial += (ad) =>
            {
                if (ad.ZoneId == adcolonyZoneV4VC)
                {
                    _adReward = ad;
                }
                else if (ad.ZoneId == adcolonyZone)
                {
                    _adRegular = ad;
                }
            };

            // AdColony reward results go through OnV4VCResult, which grants only on success.
            AdColony.Ads.OnRewardGranted += (zoneId, success, name, amount) =>
            {
                OnV4VCResult(zoneId, success, name, amount);
            };

            // An expired ad is dropped so the show methods fall back to another network.
            // ResetAdsTimer and ShowAdsReward then request a new one.
            AdColony.Ads.OnExpiring += (ad) =>
            {
                if (ad.ZoneId == adcolonyZoneV4VC)
                {
                    _adReward = null;
                }
                else if (ad.ZoneId == adcolonyZone)
                {
                    _adRegular = null;
                }
            };
        }

        // Overrides any inspector value, so there are about 9 seconds without ads after start.
        timeToShowAdsDelay = 9;

        // Optional hand-off to the next scene once setup is done. The manager survives the load.
        if (autoLoadNextScene)
        {
            Application.LoadLevel(levelName);
        }
    }
    /// <summary>
    /// Cooldown in seconds. ShowAds acts only when it is exactly 0, and ResetAdsTimer sets it back
    /// to delayBetweenAds.
    /// </summary>
    public float timeToShowAdsDelay;
    public float delayBetweenAds;
    void Update()
    {
        // Counts down only while ads are enabled and clamps to exactly 0, because ShowAds tests
        // for equality. If delayBetweenAds is 0, the timer stays at 0 and the next call can show
        // straight away.
        if (timeToShowAdsDelay > 0 && adsEnabled)
        {
            timeToShowAdsDelay -= Time.deltaTime;
            if (timeToShowAdsDelay <= 0)
            {
                timeToShowAdsDelay = 0f;
            }
        }
    }
    public void ShowAds(Location loc)
    {
        // Example: with delayBetweenAds 30, a call made 10 s after the last ad does nothing, and a
        // call after 30 s of frames goes through.
        if (timeToShowAdsDelay == 0 && adsEnabled)
        {
            switch (loc)
            {
                case Location.MainMenu:
                    if (adsInMainMenu)
                    {
                        ShowThreeAdsType();
                    }
                    break;
                case Location.Garage:
                    if (adsInGarage)
                    {
                        ShowThreeAdsType();
                    }
                    break;
                case Location.Loading:
                    if (adsInLoading)
                    {
                        ShowThreeAdsType();
                    }
                    break;
                // Pause and in-game locations skip the rotation and always ask Chartboost, though
                // they still advance the rotation and restart the cooldown.
                case Location.Pause:
                    if (adsAtPause)
                    {
						Chartboost.showInterstitial(CBLocation.Default);
                        ResetAdsTimer();
                    }
                    break;
                case Location.MissionEnd:
                    if (adsAtMissionEnd)
                    {
                        ShowThreeAdsType();
                    }
                    break;
                case Location.InGame:
                    if(adsInGame)
                    {
						Chartboost.showInterstitial(CBLocation.Default);
						ResetAdsTimer();
                    }
                    break;
                default:
                    break;
            }
        }
    }
    private void ShowThreeAdsType()
    {
        // The current cursor picks the first network to try. A missing ad falls through to the
        // next one, and Chartboost is the last resort.
        switch (curAdsId)
        {
            case Ads.AdColony:
                if (_adRegular != null)
                {
                    AdColony.Ads.ShowAd(_adRegular);
                }
                else if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsDefaultZone))
                {
                    Advertisement.Show(unityadsDefaultZone);
                }
                else
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
				break;
            case Ads.UnityAds:
                if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsDefaultZone))
                {
                    Advertisement.Show(unityadsDefaultZone);
                }
                else if (_adRegular != null)
                {
                    AdColony.Ads.ShowAd(_adRegular);
                }
                else
				{
					Chartboost.showInterstitial(CBLocation.Default);
				}
				break;
            case Ads.Chartboost:
				Chartboost.showInterstitial(CBLocation.Default);
				break;
            default:
                break;
        }
        // Runs whichever branch was taken, so every interstitial path advances the rotation and
        // restarts the cooldown.
        ResetAdsTimer();
    }
    public void ShowMoreGames()
    {
        if (market == Market.GooglePlay)
        {
            Application.OpenURL(pubLinkGP);
        }
        else if (market == Market.Amazon)
        {
            Application.OpenURL(pubLinkAm);
        }
        else if (market == Market.AppStore)
        {
            Application.OpenURL(pubLinkIOS);
        }
    }
    /// <summary>
    /// Returns true as soon as some network with a ready rewarded video was asked to show it. The
    /// reward itself comes later through a callback. Returns false when none was ready.
    /// </summary>
    public bool ShowAdsReward()
    {
        bool adCanBeShown = false;

        switch (curAdsV4VCId)
        {
            case Ads.AdColony:
                if (_adReward != null)
                {
                    adCanBeShown = true;
                    AdColony.Ads.ShowAd(_adReward);
                }
                else if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
                {
                    adCanBeShown = true;
                    ShowOptions options = new ShowOptions();
                    options.resultCallback = HandleShowResult;
                    Advertisement.Show(unityadsZoneV4VC, options);
				}
                else if (Chartboost.hasRewardedVideo(CBLocation.Default))
                {
					adCanBeShown = true;
					Chartboost.showRewardedVideo(CBLocation.Default);
				}
				else
                {
                    adCanBeShown = false;
                }
                break;
            case Ads.UnityAds:
                if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
                {
                    adCanBeShown = true;
                    ShowOptions options = new ShowOptions();
                    options.resultCallback = HandleShowResult;
                    Advertisement.Show(unityadsZoneV4VC, options);
                }
                else if (_adReward != null)
                {
                    adCanBeShown = true;
                    AdColony.Ads.ShowAd(_adReward);
                }
				else if (Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					adCanBeShown = true;
					Chartboost.showRewardedVideo(CBLocation.Default);
				}
				else
                {
                    adCanBeShown = false;
                }
                break;
            case Ads.Chartboost:
				if (Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					adCanBeShown = true;
					Chartboost.showRewardedVideo(CBLocation.Default);
				}
				else if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
				{
					adCanBeShown = true;
					ShowOptions options = new ShowOptions();
					options.resultCallback = HandleShowResult;
					Advertisement.Show(unityadsZoneV4VC, options);
				}
				else if (_adReward != null)
				{
					adCanBeShown = true;
					AdColony.Ads.ShowAd(_adReward);
				}
				else
				{
					adCanBeShown = false;
				}
				break;
            default:
                break;
        }

        // Advances the reward rotation whether or not anything was shown.
        curAdsV4VCId++;
        if (curAdsV4VCId > Ads.Chartboost)
            curAdsV4VCId = Ads.UnityAds;
        
        // Preloads the next rewarded video on Chartboost and AdColony if neither has one ready.
        if (Chartboost.hasRewardedVideo(CBLocation.Default) == false)
        {
			Chartboost.cacheRewardedVideo(CBLocation.Default);
		}

		if (_adReward == null)
        {
            AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC,null);
        }

		return adCanBeShown;
    }

    /// <summary>
    /// Every reward path ends here. An active SelectorUI must be in the scene, because Reward is
    /// called on whatever FindObjectOfType returns.
    /// </summary>
    private void RewardUser()
    {
        FindObjectOfType<SelectorUI>().Reward();
    }

    /// <summary>
    /// AdColony's reward callback. Zone, name and amount are ignored, and only success matters.
    /// </summary>
    private void OnV4VCResult(string zoneId, bool success, string name, int amount)
    {
        if (success)
        {
            RewardUser();
        }
    }
	/// <summary>
	/// Chartboost's completion event. The reward is granted whatever the location or amount.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		RewardUser();
    }

    /// <summary>
    /// Advances the interstitial rotation, restarts the cooldown and asks AdColony for a new
    /// regular ad if none is loaded.
    /// </summary>
    private void ResetAdsTimer()
    {
        curAdsId++;
        if (curAdsId > Ads.Chartboost)
            curAdsId = Ads.UnityAds;

        timeToShowAdsDelay = delayBetweenAds;

        if (_adRegular == null)
        {
            AdColony.Ads.RequestInterstitialAd(adcolonyZone,null);
        }
    }

    #region Unity ads
    /// <summary>
    /// Amazon builds never use Unity Ads, so their show paths fall through to AdColony or
    /// Chartboost.
    /// </summary>
    private bool MarketUsingUnityAds()
    {
        if (market == Market.GooglePlay || market == Market.AppStore)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Only a finished video grants the reward. Skipped and failed results just log.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                RewardUser();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    #endregion

    [HideInInspector]
    public bool adsEnabled = true;
    public bool autoLoadNextScene;
    public string levelName;

    /// <summary>
    /// Turns ads off for this session and stores the flag that Awake reads on later launches.
    /// </summary>
    public void DisableAds()
    {
        adsEnabled = false;
        PlayerPrefs.SetString("nY9Eo5l", "ssfo75fb");
    }
}
