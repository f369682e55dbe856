/*
 * Sends the StartWorking button to the mission component that matches the mission field, calling
 * its Begin on each press. It then receives that component's completion or failure, shows the
 * result panel, pays the reward and requests an end-of-mission ad. Mission components find this
 * one with GetComponent, so they must sit on the same GameObject. Coins live in a serialized save
 * stored in PlayerPrefs under PlayerPrefKey. Start loads the save and AddMoney writes it back, and
 * both refresh the coin label.
 */
using UnityEngine;
using CnControls;
using UnityEngine.UI;
using MalbersAnimations.Utilities;
using MalbersAnimations.Selector;

public class MissionManager : MonoBehaviour
{
    public Mission mission;

    public GameObject startWorkingBtn;
    public GameObject missionFailedGui;
    public GameObject missionCompletedGui;
    public Text rewardText;

    public Text moneyText;

    public RectTransform bar;
    public Text percent;
    public RectTransform countdownBar;

    /// <summary>
    /// Save stays null when the key is missing at Start.
    /// </summary>
    private SelectorSave Save;
    private string PlayerPrefKey = "SaveSelectorDataCharF";

    void Start ()
    {
        if (PlayerPrefs.HasKey(PlayerPrefKey))
        {
            Save = MalbersTools.Deserialize<SelectorSave>(PlayerPrefs.GetString(PlayerPrefKey));
            moneyText.text = "Coins: " + Save.Coins.ToString();
        }
    }
	void Update ()
    {
        if (CnInputManager.GetButtonDown("StartWorking"))
        {
            switch (mission)
            {
                case Mission.taxi: StartMissionTaxi(); break;
                case Mission.police: StartMissionPolice(); break;
                case Mission.truck: StartMissionTruck(); break;
                case Mission.firefighter: StartMissionFirefighter(); break;
                case Mission.ambulance: StartMissionAmbulance(); break;
            }
        }
    }
    void StartMissionTaxi()
    {
        GetComponent<MissionTaxi>().Begin();
    }
    void StartMissionPolice()
    {
        GetComponent<MissionPolice>().Begin();
    }
    void StartMissionTruck()
    {
        GetComponent<MissionTruck>().Begin();
    }
    void StartMissionFirefighter()
    {
        GetComponent<MissionFirefighter>().Begin();
    }
    void StartMissionAmbulance()
    {
        GetComponent<MissionAmbulance>().Begin();
    }
    public void MissionFailed()
    {
        missionFailedGui.SetActive(true);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(Location.MissionEnd);
        }
    }
    public void MissionCompleted(int coins)
    {
        missionCompletedGui.SetActive(true);
        // For example, a reward of 250 shows "Earned 250 coins".
        rewardText.text = "Earned " + coins + " coins";
        AddMoney(coins);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(Location.MissionEnd);
        }
    }
    public void WarningBreakMission()
    {

    }
    public void AddMoney(int coins)
    {
        // Coins are added only when the save key exists. Without it, nothing is stored and the
        // coin label keeps its text.
        if (PlayerPrefs.HasKey(PlayerPrefKey))
        {
            Save.Coins += coins;
            // The whole save is serialized back after each change, so the new total persists.
            PlayerPrefs.SetString(PlayerPrefKey, MalbersTools.Serialize(Save));
            moneyText.text = "Coins: " + Save.Coins.ToString();
        }
    }
}
