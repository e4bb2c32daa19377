/*
 * Runs one gameplay scene. On start it reads the chosen car, level and mode from PlayerPrefs,
 * destroys the other cars and level objects, and either starts a level countdown or enables free
 * mode with an air-time counter. While Timer is true, Update runs the countdown each frame.
 * Running out of time stops the car, while LevelComplete turns the remaining seconds into coins
 * and stars. Skipping a failed level or resuming after time is up goes through a rewarded ad, and
 * the static flags fail and timesof record which reward HandleShowResult should grant. Progress is
 * saved to LevelNo and CurrentLevel, then the scene reloads.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;


public class GamePlay: MonoBehaviour
{
    /// <summary>
    /// Static, so the value outlives a scene reload; Start resets it each load. SkipLevelCLick sets
    /// it so that a finished ad skips the level.
    /// </summary>
    public static bool fail = false;
    public GameObject[] Cars;
    public int carNo;
    public bool Timer;
    public int Ring;
    public Text AirTimetext;
    public bool air;
    public int airTimeDistance;
    public int FreeTimer;
    public bool DistanceCheck;
    public Text time;
    public GameObject FreeMode;
    public Transform freeModepositon;
    public float Distance;
    public float Distance1;
    public RCC_Camera came;
    public RCC_CameraOrbit orbit;
    public Text GameCompleteCoin;
    public Text coin;

    public float speed;
    public SelectedLevelInfo[] LevelsInfo;
    public SelectedLevelInfo LevelInfo;
    public GameObject[] Levels;
    public GameObject SelectedLevel;
    public GameObject[] Stars;
    public GameObject SelectedCar;
    public float timer;
    public GameObject Times;
    public static bool timesof;
    public GameObject AirTime;
    public int coins;
    public GameObject FailedScreen;
    public GameObject PauseScreen; 
    public GameObject TimesUpScreen;
    public GameObject LevelCompleteScreen;
    public GameObject Loading;
    public GameObject RateUS;

    public float velocity = 5;
    /// <summary>
    /// FreeTimer must be read before SelectCar, which checks it. SelectCar must run before
    /// LevelModeSelect or FreeModeSelect, because those move SelectedCar to its start position.
    /// </summary>
    void Start () {

        carNo = PlayerPrefs.GetInt("Car");
        LevelNo = PlayerPrefs.GetInt("LevelNo");
        FreeTimer = PlayerPrefs.GetInt("FreeMode");
        coin.text = PlayerPrefs.GetInt("Coins").ToString();
        fail = false;
        timesof = false;
        RateUS.SetActive(false);
        StartScreen();
        SelectCar();

        Ring = 0;

        // Zero means level mode with a countdown; any other value means free mode, which has no
        // timer and shows the stored air-time count.
        if (FreeTimer == 0)
        {
            Timer = true;
            air = false;
            Times.SetActive(true);
            AirTime.SetActive(false);
            LevelModeSelect();
            // Called once here so the clock shows the level's start time before the first Update.
            SetTimer();
        }
        else
        {
            Timer = false;
            air = true;
            Times.SetActive(false);
            AirTime.SetActive(true);
            AirTimetext.text = PlayerPrefs.GetInt("AirTime").ToString();
            FreeModeSelect();

        }
    }
    public void StartScreen()
    {
        Loading.SetActive(false);
        FailedScreen.SetActive(false);
        TimesUpScreen.SetActive(false);
        LevelCompleteScreen.SetActive(false);
        PauseScreen.SetActive(false);
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(false);
        }
    }
    public void FreeModeSelect()
    {
        FreeMode.SetActive(true);
        for (int i = 0; i < Levels.Length; i++)
        {
            Destroy(Levels[i]);
        }
        SelectedCar.transform.position = freeModepositon.position;
        SelectedCar.transform.rotation = freeModepositon.rotation;
    }

    /// <summary>
    /// LevelNo must be a valid index into Levels, otherwise SelectedLevel is never assigned.
    /// </summary>
    public void LevelModeSelect()
    {
        Destroy(FreeMode);
        for (int i = 0; i < Levels.Length; i++)
        {
            if (i == LevelNo)
            {
                SelectedLevel = Levels[i];
            }
            else
            {
                Destroy(Levels[i]);
            }
        }
        SelectedLevel.SetActive(true);
        SetLevelProperties();
    }
    public void SetLevelProperties()
    {
        // LevelsInfo is indexed by the same LevelNo as Levels. The countdown starts at the level's
        // Time, which ShowStar later divides by.
        LevelInfo = LevelsInfo[LevelNo];
        SelectedCar.transform.position = LevelInfo.position.position;
        SelectedCar.transform.rotation = LevelInfo.position.rotation;
        timer = LevelInfo.Time;
    }

    void Update()
    {
        if (Timer)
        {
            
            SetTimer();
        }
    }

    public int LevelNo;
    public void NextCLick()
    {

        // At the last level LevelNo is rewritten unchanged, so Next replays it. With TotalLevels
        // 10, LevelNo 9 stays 9 and LevelNo 4 becomes 5.
        if (PlayerPrefs.GetInt("LevelNo") >= PlayerPrefs.GetInt("TotalLevels") - 1)
        {
            PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo"));
        }
        else {
            PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo") + 1);

        }
        // CurrentLevel only ever rises, so it tracks the furthest level reached.
        if (PlayerPrefs.GetInt("LevelNo") > PlayerPrefs.GetInt("CurrentLevel"))
        {
            PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("LevelNo"));
        }

        Loading.SetActive(true);
        Application.LoadLevel("GamePlay");
    }

    public void SkipLevelCLick()
    {
        fail = true;
        ShowUnityRewardedAd();         
    }

    /// <summary>
    /// Same progression as NextCLick. It runs only after a rewarded ad finishes with fail set, so
    /// it also hides the failed screen.
    /// </summary>
    public void SkipLevel()
    {
        if (PlayerPrefs.GetInt("LevelNo") >= PlayerPrefs.GetInt("TotalLevels") - 1)
        {
            PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo"));
        }
        else
        {
            PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo") + 1);

        }
        if (PlayerPrefs.GetInt("LevelNo") > PlayerPrefs.GetInt("CurrentLevel"))
        {
            PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("LevelNo"));
        }
        FailedScreen.SetActive(false);
        Loading.SetActive(true);
        Application.LoadLevel("GamePlay");
    }

    public void LevelComplete()
    {
        Timer = false;
        RateImage();
        LevelCompleteScreen.SetActive(true);
        ShowStar();
    }

    public void ShowStar()
    {
        // For example, Time 120 with 45 seconds left gives Percentage 37.5, 45 coins and Worth 1,
        // so only Stars[0] is shown. Each full 25 percent of time left earns one star.
        float Percentage = (timer / LevelInfo.Time) * 100;
        int gameCoins = (int)timer;
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins")+gameCoins);
        coin.text = PlayerPrefs.GetInt("Coins").ToString();
        
        Debug.Log("Percentage: " + Percentage);
        GameCompleteCoin.text = "Coins Collected :" + gameCoins.ToString();
        // The cast applies to Percentage first, so this is integer division that drops the
        // remainder.
        int Worth = (int)Percentage / 25;
        Debug.Log("Worth:" + Worth);

        for (int i = 0; i < Worth; i++)
        {
            Stars[i].SetActive(true);
        }
    }
    public void FreeModeAddition()
    {
        // The count is kept in PlayerPrefs, so air time builds up across sessions.
        PlayerPrefs.SetInt("AirTime", PlayerPrefs.GetInt("AirTime") + 1);
        AirTimetext.text = PlayerPrefs.GetInt("AirTime").ToString();

    }

    public void GameOver()
    {
        Timer = false;
        FailedScreen.SetActive(true);
    }
    public void TimesUp()
    {
        Timer = false;
        // Zeroing the Rigidbody velocity stops the car where it is; SelectedCar must have a
        // Rigidbody.
        SelectedCar.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        TimesUpScreen.SetActive(true);
    }

    public void SelectCar()
    {

        // Needs a FreeModeCheck component on the kept car.
        for (int i = 0; i < Cars.Length; i++)
        {
            if (i == carNo)
            {
                SelectedCar = Cars[i];
            }
            else
            {
                Destroy(Cars[i]);
            }
        }
        SelectedCar.SetActive(true);
        if (FreeTimer == 1)
        {
            SelectedCar.GetComponent<FreeModeCheck>().ActiveCube();
        }
        else
        {
            SelectedCar.GetComponent<FreeModeCheck>().DeactiveCube();
        }
    }


    /// <summary>
    /// Update only advances the countdown while Timer is true, so clearing it freezes the clock.
    /// The game is muted through the global listener volume.
    /// </summary>
    public void PauseClick()
    {
        Timer = false;
        AudioListener.volume = 0;
        PauseScreen.SetActive(true);
    }   
    /// <summary>
    /// The volume is global and would stay at zero after a pause, so it is restored before
    /// reloading.
    /// </summary>
    public void ReplayClick()
    {
        AudioListener.volume = 1;
        Timer = false;
        Loading.SetActive(true);
        Application.LoadLevel("GamePlay");
    }
    public void MainMenuClick()
    {  AudioListener.volume = 1;
        Loading.SetActive(true);
        Application.LoadLevel("MainMenu");
    }
    public void ResumeClick()
    {
        Timer = true;
        AudioListener.volume = 1;
        PauseScreen.SetActive(false);
    }
    public void RateImage()
    {
       
        // An unset key reads as 0, so the prompt shows until RateUsClick stores 1.
        if (PlayerPrefs.GetInt("RateUs") == 0)
        {
            RateUS.SetActive(true);
        }
        else
        {
            RateUS.SetActive(false);
        }
    }
    public void LaterClick()
    {
        RateUS.SetActive(false);
    }
     
    public void RateUsClick()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        Application.OpenURL("market://details?id=com.cysario.stuntbike");
        // The prompt is hidden half a second after the store page is requested.
        Invoke("LaterClick", 0.5f);
    }

    public void LevelResumeClick()
    {
        timesof = true;
        ShowUnityRewardedAd();
    }
    public void ResumeLevel()
    {
        Timer = true;
        // Resuming after time is up grants a fixed 50 seconds.
        timer = 50;
        AudioListener.volume = 1;
        TimesUpScreen.SetActive(false);
    }

    private void ShowVungleRewardedAd()
    {

        // If no ad is available, nothing happens and the pending reward is not granted.
        if (Vungle.isAdvertAvailable())
        {
            //Video is available, show the Video.
            Vungle.playAd(true, "TestTag", 6);
            // InitializeVungle hands the watched ad on to HandleShowResult.
            InitializeVungle.rewardedAd = true;
        }
        else
        {
            //Ad is unavailable
        }

    }

    /// <summary>
    /// Unity Ads is tried first, and Vungle is the fallback.
    /// </summary>
    private void ShowUnityRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            ShowVungleRewardedAd();
        }
    }

    public void HandleShowResult(ShowResult result)
    {
        // Only a finished ad grants a reward. fail is checked before timesof, so if both are set
        // the skip wins and timesof stays set. A skipped or failed ad leaves both flags as they
        // are, so a later finished ad still grants the pending reward.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (fail)
                {
                    SkipLevel();
                    fail = false;
                }
                else if (timesof)
                {
                    timesof = false;
                    ResumeLevel();
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }


    /// <summary>
    /// Example: timer 125.7 gives minutes 2 and seconds 5, shown as "02:05".
    /// </summary>
    public void SetTimer()
    {

        timer -= Time.deltaTime;

        int minutes = (int)(timer / 60);
        int seconds = (int)(timer % 60);

        // The cast truncates toward zero, so timer -0.5 still shows "00:00". Seconds only turns
        // negative at -1, so TimesUp fires about a second after the display reaches zero, and it
        // stops further ticks.
        if (minutes <= 0 && seconds < 0)
        {
            TimesUp();
        }
        else
        {
            string Minutes;
            if (minutes >= 10)
            {
                Minutes = minutes.ToString();
            }
            else
            {
                Minutes = "0" + minutes.ToString();
            }
            string Seconds;
            if (seconds >= 10)
            {
                Seconds = seconds.ToString();
            }
            else
            {
                Seconds = "0" + seconds.ToString();
            }
            time.text = Minutes + ":" + Seconds;

        }
    }
}
