// Stand-in for the Malbers Animations asset-store package: the serializer helpers and the character
// selector's save and UI, with only the members the game's scripts call. The selector keeps its save
// under the PlayerPrefs key that MissionManager reads.
using System.Text.Json;
using UnityEngine;

namespace MalbersAnimations.Utilities
{
    public static class MalbersTools
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string Serialize<T>(T obj) { return JsonSerializer.Serialize(obj, options); }
        public static T Deserialize<T>(string text) { return JsonSerializer.Deserialize<T>(text, options); }
    }
}

namespace MalbersAnimations.Selector
{
    using MalbersAnimations.Utilities;

    [System.Serializable]
    public class SelectorSave
    {
        public int Coins;
    }

    public class SelectorUI : MonoBehaviour
    {
        public string PlayerPrefKey = "SaveSelectorDataCharF";
        public int rewardCoins = 100;

        void Awake()
        {
            if (!PlayerPrefs.HasKey(PlayerPrefKey))
                PlayerPrefs.SetString(PlayerPrefKey, MalbersTools.Serialize(new SelectorSave()));
        }
        /// <summary>Adds the reward of a watched video to the saved coins.</summary>
        public void Reward()
        {
            SelectorSave save = MalbersTools.Deserialize<SelectorSave>(PlayerPrefs.GetString(PlayerPrefKey));
            save.Coins += rewardCoins;
            PlayerPrefs.SetString(PlayerPrefKey, MalbersTools.Serialize(save));
        }
    }
}
