// The start: plays the engine's part. It builds each scene's objects as the editor would have
// wired them, starts them, and takes typed lines as button clicks on the scene's script.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Host.Load builds each scene through Host.Build. The static constructor sets it the first
    /// time Example is used, which Main and every Example.Run call do before any load.
    /// </summary>
    static Example()
    {
        Host.Build = Build;
    }

    public static void Main()
    {
        // The console starts on the menu, so there is something to click before any line is typed.
        Console.WriteLine(Run("load MainMenu"));
        string line;
        // ReadLine returns null at the end of input, which ends the run.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    // Runs one typed line and returns what the screen shows: the scene, its active objects and texts.
    public static string Run(string line)
    {
        // Empty entries are dropped, so extra spaces make no empty words, and a blank line yields
        // zero words: nothing runs, but the screen is still returned.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length == 0) { }
            else if (words[0] == "wait")
            {
                // Seconds become whole frames of Time.deltaTime: "wait 0.4" is 0.4 / 0.02 = 20
                // frames. The invariant culture reads the dot the same way in every locale.
                for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0; frames--)
                    Host.Frame();
            }
            else if (words[0] == "pref") PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
            else if (words[0] == "load") Application.LoadLevel(line.Trim().Substring(5));
            else if (GameObject.Find(Host.SceneName) is GameObject script) script.SendMessage(words[0]);
            else Console.WriteLine("Nothing to click in " + Host.SceneName);
        }
        catch (Exception e)
        {
            // A bad line, such as "wait" with no number, or an exception thrown by the clicked
            // method, is printed, and the screen below is still returned.
            Console.WriteLine("Error: " + e.Message);
        }
        // Objects are listed in creation order, and only active ones are listed. An object with a
        // Text shows its text in quotes, for example Clock "01:29".
        return Host.SceneName + ": " + string.Join(", ", Host.Scene.Where(o => o.activeSelf)
            .Select(o => o.GetComponent<Text>() is Text text ? o.name + " \"" + text.text + "\"" : o.name));
    }

    /// <summary>
    /// The object named after the scene carries its script, because Run sends clicks to
    /// GameObject.Find(Host.SceneName). After Build returns, Host.Load calls Start on the active
    /// objects in this creation order.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "MainMenu")
        {
            var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            menu.Loading = new GameObject("Loading");
            menu.ModeScreen = new GameObject("Mode Screen");
            new GameObject("OpenIAB").AddComponent<InAppBtn>();
        }
        else if (scene == "GamePlay")
        {
            var game = new GameObject("GamePlay").AddComponent<GamePlay>();
            // Index 0 is "Car 1", so "pref Car 1" selects "Car 2".
            game.Cars = new[] { Car("Car 1"), Car("Car 2") };
            game.Levels = new[] { Inactive("Level 1"), Inactive("Level 2") };
            // Each entry pairs with the level at the same index. Distinct spawn x values (1, 2 and
            // 3 for free mode) let tests tell from a car's position which spawn point it was moved
            // to.
            game.LevelsInfo = new[] {
                new SelectedLevelInfo { position = Spawn("Level 1 Spawn", 1), Time = 120 },
                new SelectedLevelInfo { position = Spawn("Level 2 Spawn", 2), Time = 90 } };
            game.FreeMode = Inactive("Free Mode");
            game.freeModepositon = Spawn("Free Mode Spawn", 3);
            game.Stars = new[] { new GameObject("Star 1"), new GameObject("Star 2"), new GameObject("Star 3") };
            game.time = Label("Clock");
            game.coin = Label("Coins");
            game.AirTimetext = Label("Air Time Count");
            game.GameCompleteCoin = Label("Coins Collected");
            game.Times = new GameObject("Times");
            game.AirTime = new GameObject("Air Time");
            game.FailedScreen = new GameObject("Failed");
            game.PauseScreen = new GameObject("Pause");
            game.TimesUpScreen = new GameObject("Times Up");
            game.LevelCompleteScreen = new GameObject("Level Complete");
            game.Loading = new GameObject("Loading");
            game.RateUS = new GameObject("Rate Us");
            // Its Start subscribes to Vungle.onAdFinished, so a watched ad reaches this scene's
            // GamePlay.
            new GameObject("InitializeVungle").AddComponent<InitializeVungle>();
        }
        else
        {
            // Any other scene, for example "Vehicle Selection", builds nothing. The scene stays
            // empty, and clicks there print "Nothing to click in".
            Console.WriteLine(scene + " is not part of this project: set what it would with pref Car, pref LevelNo"
                + " and pref TotalLevels, then load GamePlay");
        }
    }

    /// <summary>
    /// New objects start active, so this one is switched off before Load runs. Load then skips its
    /// Start, and Frame skips its Update.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    static GameObject Car(string name)
    {
        var car = Inactive(name);
        car.AddComponent<Rigidbody>();
        // The cube starts off, like the car.
        car.AddComponent<FreeModeCheck>().Cube = Inactive(name + " Cube");
        return car;
    }

    // A spawn point is only a marker, so it stays off the screen list.
    static Transform Spawn(string name, float x)
    {
        var spawn = Inactive(name).transform;
        spawn.position = new Vector3(x, 0, 0);
        return spawn;
    }

    /// <summary>
    /// The Text component is what lets Run's screen list show the label's current text.
    /// </summary>
    static Text Label(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }
}
