/*
 * Main menu button handlers: Start seeds the FreeMode preference and hides the loading and mode
 * panels, then each play button writes FreeMode, shows the loading panel and loads the Vehicle
 * Selection scene, while other buttons open store pages or start a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
    public GameObject Loading;
    public GameObject ModeScreen; 
    // Use this for initialization
    void Start() {
        // Writes 0 only on first run, so a stored choice survives restarts.
        if (!PlayerPrefs.HasKey("FreeMode"))
        {
            PlayerPrefs.SetInt("FreeMode", 0);
        }
        Loading.SetActive(false);
        ModeScreen.SetActive(false);
    }
    public void PlayClick()
    {
        PlayerPrefs.SetInt("FreeMode", 0);
        Loading.SetActive(true);
        Application.LoadLevel("Vehicle Selection");
    }
    public void RateUS()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        Application.OpenURL("market://details?id=com.cysario.stuntbike");
    }
    public void AdBlock()
    {
    }
    public void ModeSelection()
    {
        ModeScreen.SetActive(true); 
    }
    public void Restore()
    {
        
    }
    public void RemoveAd()
    {
        // Needs a scene object named OpenIAB that carries an InAppBtn component.
        GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("thisbuy_pro");
    }
    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }
    public void FreeMode()
    {
        // PlayClick writes 0 here, so the button pressed last decides the mode.
        PlayerPrefs.SetInt("FreeMode", 1);
        Loading.SetActive(true);
        Application.LoadLevel("Vehicle Selection");
    }
    // Update is called once per frame
    void Update() {

    }
}
