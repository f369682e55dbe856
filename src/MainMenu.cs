/*
 * Drives the main menu: Play loads the game scene, and the other buttons quit the app or open a
 * configured link. The rate button and the more-games link both depend on the store market
 * reported by the ads manager. When no ads manager instance exists, the rate button keeps the
 * state it has in the scene, and the more-games button does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject btnNoAds;
    public GameObject btnShop;
    public GameObject btnRate;
    public GameObject btnLang;
    public GameObject loading;
    public string gameSceneName;
    public string vkLink;
    public string fbLink;
    public string rateLink;
    public string moreLink;
    public string moreLinkAm;

    void Start ()
    {
        // GooglePlay shows the rate button and Amazon hides it. Any other market leaves it as it
        // is in the scene.
        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.market == Market.GooglePlay)
            {
                btnRate.SetActive(true);
            }
            else if (AdsManager.Instance.market == Market.Amazon)
            {
                btnRate.SetActive(false);
            }
        }
    }
    public void OnBtnPlay()
    {
        // The loading overlay and the loading-location ad are both triggered before LoadScene is
        // called.
        loading.SetActive(true);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(Location.Loading);
        }
        SceneManager.LoadScene(gameSceneName);
    }
    public void OnBtnQuit()
    {
        Application.Quit();
    }
    public void OnBtnVK()
    {
        Application.OpenURL(vkLink);
    }
    public void OnBtnFb()
    {
        Application.OpenURL(fbLink);
    }
    public void OnBtnRate()
    {
        Application.OpenURL(rateLink);
    }
    public void OnBtnMore()
    {
        // GooglePlay opens moreLink and Amazon opens moreLinkAm. Any other market opens nothing.
        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.market == Market.GooglePlay)
            {
                Application.OpenURL(moreLink);
            }
            else if (AdsManager.Instance.market == Market.Amazon)
            {
                Application.OpenURL(moreLinkAm);
            }
        }
    }
}
