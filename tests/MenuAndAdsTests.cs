/*
 * Drives the main menu and AdsManager through the engine host and reads what reached the device
 * from EngineHost.Log: the ad networks' lines through Shown, and links and quitting as Application
 * lines. The tests vary the market, the delays and the location to pin down when an ad shows and
 * which network shows it. They also check when a reward is paid and what happens to a second
 * manager and to removed ads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuAndAdsTests : GameTest
{
    [Fact]
    public void PlayShowsTheLoadingScreenAsksForTheLoadingAdAndLoadsTheCity()
    {
        EngineHost.Launch("MainMenu");
        EngineHost.Run(9.1f);
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        Assert.True(menu.btnRate.activeSelf);

        menu.OnBtnPlay();
        Assert.True(menu.loading.activeSelf);
        // The loading ad is asked for at once, and the scene change takes effect one frame later;
        // the menu is then gone while AdsManager carries over into the city.
        Assert.Equal(new[] { "UnityAds: showing video" }, Shown());
        EngineHost.Frame(0.02f);
        Assert.False(menu);
        Assert.True(Object.FindObjectOfType<MissionManager>());
        Assert.True(AdsManager.Instance);
    }

    [Fact]
    public void MenuButtonsOpenTheirLinksByMarket()
    {
        EngineHost.Launch("MainMenu");
        AdsManager.Instance.market = Market.Amazon;
        EngineHost.Frame(0.02f);
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        // On Amazon, set before the first frame, the rate button is hidden.
        Assert.False(menu.btnRate.activeSelf);

        menu.OnBtnMore();
        menu.OnBtnVK();
        menu.OnBtnQuit();
        // With the manager gone, More opens nothing, so the log holds just these three lines.
        Object.DestroyImmediate(AdsManager.Instance.gameObject);
        menu.OnBtnMore();
        Assert.Equal(new[] { "Application.OpenURL " + menu.moreLinkAm, "Application.OpenURL " + menu.vkLink, "Application.Quit" }, EngineHost.Log);
    }

    [Fact]
    public void InterstitialsWaitForTheirDelaysAndTheNetworksTakeTurns()
    {
        EngineHost.Launch("MainMenu");
        AdsManager ads = AdsManager.Instance;
        ads.adsInGarage = false;
        EngineHost.Run(8.9f);
        // At 8.9 s nothing shows yet; at 9.1 s a Garage request is still refused because
        // adsInGarage is off.
        ads.ShowAds(Location.MainMenu);
        EngineHost.Run(0.2f);
        ads.ShowAds(Location.Garage);
        Assert.Empty(Shown());

        // Of two back-to-back requests only the first shows; requests 5.1 s apart each show, and
        // the networks answer in the order asserted below.
        ads.ShowAds(Location.MainMenu);
        ads.ShowAds(Location.MainMenu);
        foreach (Location location in new[] { Location.MainMenu, Location.MissionEnd, Location.Pause, Location.Loading })
        {
            EngineHost.Run(5.1f);
            ads.ShowAds(location);
        }
        Assert.Equal(new[] { "UnityAds: showing video", "AdColony: showing zone-gp", "Chartboost: interstitial at Default",
            "Chartboost: interstitial at Default", "AdColony: showing zone-gp" }, Shown());
    }

    [Fact]
    public void OnAmazonTheOtherNetworksTakeUnityAdsTurn()
    {
        EngineHost.Launch("MainMenu");
        AdsManager ads = AdsManager.Instance;
        ads.market = Market.Amazon;
        // With no delay every request shows; on Amazon UnityAds never answers, and the other two
        // alternate, AdColony with the Amazon zone.
        ads.delayBetweenAds = 0;
        EngineHost.Run(9.1f);
        for (int i = 0; i < 4; i++)
            ads.ShowAds(Location.MainMenu);
        Assert.Equal(new[] { "Chartboost: interstitial at Default", "AdColony: showing zone-amazon",
            "Chartboost: interstitial at Default", "AdColony: showing zone-amazon" }, Shown());
    }

    [Fact]
    public void RewardedVideosPayOnlyThroughTheirNetworksCallbacks()
    {
        EngineHost.Launch("MainMenu");
        AdsManager.Instance.market = Market.Amazon;
        EngineHost.Frame(0.02f);
        // On Amazon a rewarded video is refused outright.
        Assert.False(AdsManager.Instance.ShowAdsReward());

        EngineHost.Launch("MainMenu");
        EngineHost.Frame(0.02f);
        // Each of the three networks pays 100 coins through its callback; a UnityAds view reported
        // as Skipped still counts as shown but pays nothing.
        for (int i = 0; i < 3; i++)
            Assert.True(AdsManager.Instance.ShowAdsReward());
        Assert.Equal(300, SavedCoins());
        Advertisement.viewerResult = ShowResult.Skipped;
        Assert.True(AdsManager.Instance.ShowAdsReward());
        Assert.Equal(300, SavedCoins());
        Assert.Equal(new[] { "UnityAds: showing rewardedVideo", "AdColony: showing zone-gp-reward",
            "Chartboost: rewarded video at Default", "UnityAds: showing rewardedVideo" }, Shown());
    }

    [Fact]
    public void RemovedAdsStayRemovedAndOnlyTheFirstManagerSurvives()
    {
        EngineHost.Launch("MainMenu");
        AdsManager first = AdsManager.Instance;
        first.DisableAds();
        // Once ads are removed, a second AdsManager is destroyed as soon as it is added, so the
        // first one survives the city load.
        Assert.False(new GameObject("AdsManager").AddComponent<AdsManager>());
        SceneManager.LoadScene("City");
        EngineHost.Run(10);
        first.ShowAds(Location.Loading);
        Assert.Same(first, AdsManager.Instance);

        // A new launch brings a new manager, yet it shows no ad either.
        EngineHost.Launch("MainMenu");
        EngineHost.Run(10);
        AdsManager.Instance.ShowAds(Location.Loading);
        Assert.NotSame(first, AdsManager.Instance);
        Assert.Empty(Shown());
    }

    [Fact]
    public void MoreGamesOpensThePublisherPageAndAutoLoadLoadsTheLevel()
    {
        AdsManager ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        ads.autoLoadNextScene = true;
        ads.levelName = "MainMenu";
        // With no scene launched, the manager opens the publisher page of the default store, then
        // of Amazon; with autoLoadNextScene set it loads levelName on the next frame.
        ads.ShowMoreGames();
        ads.market = Market.Amazon;
        ads.ShowMoreGames();
        Assert.StartsWith("Application.OpenURL https://play.google.com/store/apps/developer?id=", EngineHost.Log[0]);
        Assert.StartsWith("Application.OpenURL https://www.amazon.com/", EngineHost.Log[1]);

        EngineHost.Frame(0.02f);
        Assert.True(Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void PeriodicAdsAskAtTheirInterval()
    {
        EngineHost.Launch("MainMenu");
        AdsManager.Instance.delayBetweenAds = 0;
        EngineHost.Run(9.1f);
        AdsPeriodically periodic = new GameObject("AdsPeriodically").AddComponent<AdsPeriodically>();
        periodic.showImmediate = true;
        periodic.delayImmediate = 2;
        periodic.timeToShowAds = 5;
        periodic.loc = Location.InGame;
        // The first ad comes at delayImmediate, between 1.5 and 2.5 s, and the next one
        // timeToShowAds later, between 6.5 and 7.5 s, with none in between.
        EngineHost.Run(1.5f);
        Assert.Empty(Shown());
        EngineHost.Run(1);
        Assert.Single(Shown());
        EngineHost.Run(4);
        Assert.Single(Shown());
        EngineHost.Run(1);
        Assert.Equal(2, Shown().Length);
    }
}
