using System.Linq;
using MalbersAnimations.Selector;
using MalbersAnimations.Utilities;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new launch of the game, with empty PlayerPrefs and the example's scenes.
/// </summary>
public abstract class GameTest
{
    protected const string SaveKey = "SaveSelectorDataCharF";

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        EngineHost.Reset();
        Scenes.job = Mission.taxi;
        Scenes.Register();
    }

    /// <summary>What the ad networks showed, in order.</summary>
    protected static string[] Shown()
    {
        return EngineHost.Log.Where(line => line.StartsWith("UnityAds") || line.StartsWith("AdColony") || line.StartsWith("Chartboost")).ToArray();
    }

    /// <summary>The character selector's save, where the coins are kept.</summary>
    protected static void CreateSave()
    {
        PlayerPrefs.SetString(SaveKey, MalbersTools.Serialize(new SelectorSave()));
    }

    protected static int SavedCoins()
    {
        return MalbersTools.Deserialize<SelectorSave>(PlayerPrefs.GetString(SaveKey)).Coins;
    }

    protected static Transform PlayerCar()
    {
        return GameController.Instance.player.transform.root;
    }

    protected static int Stars()
    {
        return Object.FindObjectOfType<Offence>().stars.Count(star => star.activeSelf);
    }
}
