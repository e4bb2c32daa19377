/*
 * Plays the game's scripts end to end. Each test resets the prefs, the ad and billing settings and
 * the volume, and captures console output. It then feeds typed lines to Example.Run and checks
 * scene objects, prefs and printed text. The helpers set prefs before "load GamePlay", so the
 * level starts with the chosen car, level and mode. Time moves only through "wait" lines, at 0.02
 * seconds per frame, which is why timer values are compared with multiples of Time.deltaTime.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Each test plays typed lines through the example's scenes. The engine's state is static,
// so the tests stay in this one class, which xunit runs one test at a time.
public class GameTests
{
    /// <summary>
    /// OpenURL only prints, so a store visit is checked by searching the captured output for this
    /// line.
    /// </summary>
    const string StorePage = "OpenURL market://details?id=com.cysario.stuntbike";
    /// <summary>
    /// xunit creates a new instance for each test, so this writer holds only the current test's
    /// output.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Static values left from an earlier test, such as a paid purchase, a skipped ad or muted
    /// volume, would otherwise carry over.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Billing.paid = false;
        AudioListener.volume = 1;
        // Debug.Log, OpenURL and Run's error lines all print through Console, so they all land in
        // output.
        Console.SetOut(output);
    }

    static void Run(params string[] lines)
    {
        // The screen text Run returns is discarded; tests check the objects themselves.
        foreach (var line in lines) Example.Run(line);
    }

    static MainMenu Menu()
    {
        Run("load MainMenu");
        // Find sees only active objects in the current scene, so this works only after the load
        // above.
        return GameObject.Find("MainMenu").GetComponent<MainMenu>();
    }

    // Car 2 of two, on the given level of two.
    static GamePlay Level(int levelNo, int freeMode = 0)
    {
        // "pref Car 1" selects Cars[1], "Car 2". LevelNo is an index into the two levels.
        Run("pref Car 1", "pref LevelNo " + levelNo, "pref TotalLevels 2", "pref FreeMode " + freeMode, "load GamePlay");
        return GameObject.Find("GamePlay").GetComponent<GamePlay>();
    }

    [Fact]
    public void OpeningTheMenuSeedsFreeModeOnlyWhenMissing()
    {
        var menu = Menu();
        Assert.True(PlayerPrefs.HasKey("FreeMode"));
        Assert.False(menu.Loading.activeSelf || menu.ModeScreen.activeSelf);
        PlayerPrefs.SetInt("FreeMode", 1);
        Menu();
        Assert.Equal(1, PlayerPrefs.GetInt("FreeMode"));
    }

    [Theory]
    [InlineData("PlayClick", 0)]
    [InlineData("FreeMode", 1)]
    public void PlayAndFreeRoamAskForVehicleSelection(string click, int freeMode)
    {
        // The pref starts at the opposite value, so the assertion proves the click wrote it.
        PlayerPrefs.SetInt("FreeMode", 1 - freeMode);
        var menu = Menu();
        Run(click);
        Assert.Equal(freeMode, PlayerPrefs.GetInt("FreeMode"));
        Assert.True(menu.Loading.activeSelf);
        // "Vehicle Selection" builds nothing, so the scene name is the only trace of the load. The
        // menu reference still points at the cleared scene's object.
        Assert.Equal("Vehicle Selection", Host.SceneName);
    }

    [Fact]
    public void ModeSelectionShowsTheModeScreen()
    {
        var menu = Menu();
        Run("ModeSelection");
        Assert.True(menu.ModeScreen.activeSelf);
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheirPages()
    {
        Menu();
        Run("MoreGames");
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", output.ToString());
        Assert.False(PlayerPrefs.HasKey("RateUs"));
        Run("RateUS");
        Assert.Contains(StorePage, output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
    }

    [Fact]
    public void RemoveAdGrantsOnlyAPaidPurchase()
    {
        Menu();
        Run("RemoveAd");
        Assert.False(PlayerPrefs.HasKey("thisbuy_pro"));
        Billing.paid = true;
        Run("RemoveAd");
        Assert.Equal(1, PlayerPrefs.GetInt("thisbuy_pro"));
    }

    [Fact]
    public void TimedLevelKeepsTheChosenCarAndLevel()
    {
        PlayerPrefs.SetInt("Coins", 7);
        var game = Level(1);
        // Destroy removes an object from Host.Scene, so the unused car and level and the free area
        // are gone rather than merely hidden.
        Assert.False(Host.Scene.Contains(game.Cars[0]) || Host.Scene.Contains(game.Levels[0]) || Host.Scene.Contains(game.FreeMode));
        Assert.True(game.Cars[1].activeSelf && game.Levels[1].activeSelf);
        Assert.False(game.Cars[1].GetComponent<FreeModeCheck>().Cube.activeSelf);
        Assert.Equal(game.LevelsInfo[1].position.position, game.Cars[1].transform.position);
        // Right after loading, before any wait, one frame's time is already off the level's 90
        // seconds: 89.98 shows as 01:29.
        Assert.Equal(90 - Time.deltaTime, game.timer);
        Assert.Equal("01:29", game.time.text);
        Assert.Equal("7", game.coin.text);
    }

    [Fact]
    public void FreeRoamShowsTheFreeAreaAndAirTime()
    {
        PlayerPrefs.SetInt("AirTime", 4);
        var game = Level(0, 1);
        Assert.True(game.FreeMode.activeSelf && game.AirTime.activeSelf && !game.Times.activeSelf);
        Assert.DoesNotContain(game.Levels, Host.Scene.Contains);
        Assert.Equal(game.freeModepositon.position, game.Cars[1].transform.position);
        Assert.True(game.Cars[1].GetComponent<FreeModeCheck>().Cube.activeSelf);
        Assert.Equal("4", game.AirTimetext.text);
    }

    [Fact]
    public void ClockCountsDownAndTimesUpOnce()
    {
        var game = Level(0);
        // A nonzero velocity makes the stop at times-up observable.
        game.Cars[1].GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        Run("wait 10");
        Assert.Equal("01:49", game.time.text);
        // 10 + 111 seconds take the 120-second clock more than a second past its end, which is
        // when times-up shows.
        Run("wait 111");
        Assert.True(game.TimesUpScreen.activeSelf);
        Assert.Equal(default, game.Cars[1].GetComponent<Rigidbody>().velocity);
        // A screen hidden by hand stays hidden for the next second, so times-up fires only once.
        game.TimesUpScreen.SetActive(false);
        Run("wait 1");
        Assert.False(game.TimesUpScreen.activeSelf);
    }

    [Fact]
    public void ClockShowsTwoDigitsAndHoldsZeroUntilASecondPastTheEnd()
    {
        var game = Level(0);
        // 605 seconds is 10 minutes 5 seconds, written with two digits each.
        game.timer = 605 + Time.deltaTime;
        game.SetTimer();
        Assert.Equal("10:05", game.time.text);
        // Half a second past the end shows 00:00 but is not yet times-up.
        game.timer = -0.5f;
        game.SetTimer();
        Assert.Equal("00:00", game.time.text);
        Assert.False(game.TimesUpScreen.activeSelf);
    }

    [Fact]
    public void AirTimeCountsUp()
    {
        PlayerPrefs.SetInt("AirTime", 4);
        var game = Level(0, 1);
        Run("FreeModeAddition");
        Assert.Equal(5, PlayerPrefs.GetInt("AirTime"));
        Assert.Equal("5", game.AirTimetext.text);
    }

    [Fact]
    public void LevelCompletePaysCoinsAndStarsForTheTimeLeft()
    {
        PlayerPrefs.SetInt("Coins", 5);
        var game = Level(0);
        // 120 - 0.02 - 30 leaves 89.98 seconds, paid as 89 coins on top of 5. That much time left
        // earns two of the three stars.
        Run("wait 30", "LevelComplete");
        Assert.False(game.Timer);
        Assert.True(game.LevelCompleteScreen.activeSelf && game.RateUS.activeSelf);
        Assert.Equal(5 + 89, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("94", game.coin.text);
        Assert.Equal(new[] { true, true, false }, game.Stars.Select(s => s.activeSelf));
    }

    [Fact]
    public void GameOverStopsTheClock()
    {
        var game = Level(0);
        Run("GameOver");
        Assert.False(game.Timer);
        Assert.True(game.FailedScreen.activeSelf);
    }

    [Fact]
    public void NextLoadsTheFollowingLevel()
    {
        var game = Level(0);
        // The spelling must match the method exactly, because Host.Call looks the name up by
        // case-sensitive reflection.
        Run("NextCLick");
        Assert.True(game.Loading.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        // Find returns only active objects, so this proves the reloaded scene turned the second
        // level on.
        Assert.True(GameObject.Find("Level 2").activeSelf);
    }

    [Fact]
    public void NextStopsAtTheLastLevelAndCurrentLevelNeverDrops()
    {
        // A CurrentLevel above the reached level checks that Next never lowers it, while at the
        // last level LevelNo stays put.
        PlayerPrefs.SetInt("CurrentLevel", 5);
        Level(1);
        Run("NextCLick");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
    }

    // Without a Unity ad, the Vungle ad plays and is reported watched on the next frame.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AWatchedAdSkipsTheLevel(bool unityAdReady)
    {
        Advertisement.ready = unityAdReady;
        Level(0);
        // One frame is enough for Vungle's played ad to report, through its Update, that it was
        // watched.
        Run("SkipLevelCLick", "wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.True(GameObject.Find("Level 2").activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AWatchedAdGivesFiftySecondsAfterTimesUp(bool unityAdReady)
    {
        Advertisement.ready = unityAdReady;
        var game = Level(0);
        // 122 seconds is past times-up. After the ad, the clock restarts at 50 seconds, less any
        // frame already run.
        Run("wait 122", "LevelResumeClick", "wait 0.02");
        Assert.InRange(game.timer, 49.9f, 50f);
        Assert.True(game.Timer);
        Assert.False(game.TimesUpScreen.activeSelf);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void AnAdNotWatchedGrantsNothing(ShowResult result)
    {
        // Since the ad was not finished, LevelNo is unchanged and the same GamePlay object is
        // still in the scene, so no reload happened.
        Advertisement.result = result;
        var game = Level(0);
        Run("SkipLevelCLick");
        Assert.Equal(0, PlayerPrefs.GetInt("LevelNo"));
        Assert.Contains(game.gameObject, Host.Scene);
    }

    [Fact]
    public void PauseStopsTheClockAndSoundUntilResume()
    {
        var game = Level(0);
        // While paused, five seconds pass and the clock keeps its starting 01:59.
        Run("PauseClick", "wait 5");
        Assert.Equal("01:59", game.time.text);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(game.PauseScreen.activeSelf);
        // After resuming, the same five seconds take it to 01:54.
        Run("ResumeClick", "wait 5");
        Assert.Equal("01:54", game.time.text);
        Assert.Equal(1, AudioListener.volume);
        Assert.False(game.PauseScreen.activeSelf);
    }

    [Theory]
    [InlineData("ReplayClick", "GamePlay")]
    [InlineData("MainMenuClick", "MainMenu")]
    public void ReplayAndMainMenuLoadTheirSceneWithSound(string click, string scene)
    {
        var game = Level(0);
        // Pausing first mutes sound, so the volume of 1 shows the click restored it.
        Run("PauseClick", click);
        Assert.Equal(1, AudioListener.volume);
        Assert.True(game.Loading.activeSelf);
        Assert.Equal(scene, Host.SceneName);
        // Even "ReplayClick" replaces the old GamePlay object with a newly built one.
        Assert.DoesNotContain(game.gameObject, Host.Scene);
    }

    [Fact]
    public void RatePromptShowsUntilRatedAndClosesHalfASecondAfterRating()
    {
        var game = Level(0);
        Run("LevelComplete", "LaterClick");
        Assert.False(game.RateUS.activeSelf);
        // 0.4 seconds is 20 frames, short of the half second, so the prompt is still shown. The
        // 0.2 seconds that follow pass the half second.
        Run("LevelComplete", "RateUsClick", "wait 0.4");
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.Contains(StorePage, output.ToString());
        Assert.True(game.RateUS.activeSelf);
        Run("wait 0.2");
        Assert.False(game.RateUS.activeSelf);
        // Once rated, a later level completion no longer shows the prompt.
        Run("LevelComplete");
        Assert.False(game.RateUS.activeSelf);
    }
}
