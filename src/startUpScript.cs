/*
 * Resets stored preferences on a fresh install, starts an AdMob ad through a message, and loads
 * the menu scene half a second later.
 */
using System;
using UnityEngine;

[Serializable]
public class startUpScript : MonoBehaviour
{
    public GameObject iAd;
    public GameObject adMob;
    public GameObject winAds;
    public GameObject metroAds;

    void Awake()
    {
        // GetFloat also returns 0 for a missing key, so a best of 0 is treated as a fresh install
        // and every stored value is reset.
        if (PlayerPrefs.GetFloat("best") == 0)
        {
            PlayerPrefs.SetFloat("distance", 0);
            PlayerPrefs.SetFloat("best", 0);
            PlayerPrefs.SetFloat("last", 0);
            PlayerPrefs.SetInt("adCtr", 1);
            PlayerPrefs.SetInt("lastTrackPos", 0);
            PlayerPrefs.SetInt("bestTrackPos", 0);
            PlayerPrefs.SetInt("rateCtr", 0);
            PlayerPrefs.SetInt("bull", 0);
            PlayerPrefs.SetInt("currentBull", 0);
            PlayerPrefs.SetInt("starMode", 0);
        }
    }

    void Start()
    {
        // These two values are reset on every launch, unlike the rest.
        PlayerPrefs.SetFloat("distance", 0);
        PlayerPrefs.SetInt("adCtr", 1);

        // SendMessage with default options requires a component on this object that handles logIn.
        gameObject.SendMessage("logIn");

        showAdmob(); 

        Invoke("goMenu", 0.5f);
    }

    void goMenu()
    {
        Application.LoadLevel("menu");
    }

    /// <summary>
    /// Each of these forwards startAd to one ad object.
    /// </summary>
    void showIad()
    {
        iAd.SendMessage("startAd");
    }

    void showAdmob()
    {
        adMob.SendMessage("startAd");
    }

    void showWinAd()
    {
        winAds.SendMessage("startAd");
    }

    void showMetroAd()
    {
        metroAds.SendMessage("startAd");
    }
}
