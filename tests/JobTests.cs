/*
 * Plays the game through its console commands and checks what is left in objects, UI texts,
 * PlayerPrefs and printed lines. The abstract Play base sets up each test: its constructor sends
 * Console output into a writer and resets static state and the random seed, Boot writes a prefs
 * file and starts the game, and Run clears the writer before sending commands. Helpers find
 * objects by name, read prefs and the camera, and fly or drop crystals to reach a state. JobTests
 * then walks the menu, shop, run, crash, respawn and pause flows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start builds it: each test boots afresh with its own PlayerPrefs file, a fixed
/// random seed and the scripts' static state reset, types commands and reads what they leave.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// A fresh temp file per test, so one test's saved prefs never reach another; Dispose deletes
    /// it.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter output = new();

    protected Play()
    {
        // Redirected before Boot, so everything the game prints lands in the writer that Run
        // reads.
        Console.SetOut(output);
        // The tests share one process and run one at a time, so static fields left by an earlier
        // test are put back to their starting values here.
        level._mig = true;
        CameraScrpt._gameplay = CameraScrpt._goTime = false;
        typeof(Crystall).GetField("count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        // A fixed seed makes generation repeatable; the crash timings the tests wait for (1.2 and
        // 2.2 seconds) depend on it.
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>
    /// Each argument is one key=value line of the prefs file; RuleTests call Boot twice in one test
    /// to start over with other prefs.
    /// </summary>
    protected void Boot(params string[] savedPrefs)
    {
        File.WriteAllLines(prefs, savedPrefs);
        Game.Boot(prefs);
    }

    /// <summary>Types the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        // Clearing first makes the result hold only these commands' output, so Touch and the sound
        // checks see nothing from earlier calls.
        output.GetStringBuilder().Clear();
        foreach (var c in commands) Game.Do(c);
        return output.ToString();
    }

    /// <summary>
    /// GameObject.Find only finds active objects, so a missing or hidden name throws here rather
    /// than returning a component.
    /// </summary>
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<Text>(name).text;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static Vector3 Camera => UnityEngine.Camera.main.transform.position;

    /// <summary>Flies on for some seconds with the ship's collider kept off, as a player who dodges everything.</summary>
    protected static void Fly(float seconds)
    {
        // One Engine.Frame is counted as 1/60 s, so Fly(17) runs 1020 frames.
        for (int i = 0; i < seconds * 60; i++)
        {
            // Set before every frame, so the collider is off for each of them.
            GameObject.Find("Body").GetComponent<EdgeCollider2D>().enabled = false;
            Engine.Frame();
        }
    }

    /// <summary>Puts a crystal or a bonus crystal on the ship's body for one frame.</summary>
    protected string Touch(bool bonus)
    {
        // Index 15 of the generator's planet array is taken as the crystal prefab; its Crystall
        // component holds the bonus variant.
        var crystal = Get<Generation>("Main Camera").planet[15];
        if (bonus) crystal = crystal.GetComponent<Crystall>().bonus;
        UnityEngine.Object.Instantiate(crystal, GameObject.Find("Body").transform.position, default);
        // 0.02 s is longer than one 1/60 s frame, so at least one frame runs with the crystal on
        // the body.
        return Run("wait 0.02");
    }
}

/// <summary>
/// Each test boots, runs a flow and asserts on texts, sprites, prefs and printed lines.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void MenuStats()
    {
        Boot("hScore=120", "Crashes=3", "Cashs=40", "Spent=25", "SoundOn=1");
        // Stats holds two blank lines, then record, crashes, cash and spent, in the order the
        // prefs were given.
        Assert.Equal("\n\n120\n3\n40\n25", Text("Stats"));
        Assert.Equal("soundOff", Get<Image>("Sound").sprite.name);
        // SoundOn=1 means muted: the listener is paused and the button shows soundOff.
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void MenuTabs()
    {
        Boot();
        // Console lines may end in \r\n, so \r is dropped before matching the two lines.
        Assert.Contains("ShopTab: tab\nShopMode: shop", Run("Shop", "show").Replace("\r", ""));
        Assert.Null(GameObject.Find("PlayTab"));
        var about = Run("About", "show");
        Assert.Contains("AboutTab: tab", about);
        Assert.DoesNotContain("ShopMode", about);
        Assert.Contains("scene: Asteroid", Run("PlayGame"));
    }

    [Fact]
    public void Sound()
    {
        Boot();
        Run("SoundDelta");
        Assert.True(AudioListener.pause);
        Assert.Equal(1, Pref("SoundOn"));
        Run("PlayGame");
        Assert.Equal("soundOff", Get<Image>("Sound").sprite.name);
        // While muted, a jump prints no sound line.
        Assert.DoesNotContain("sound:", Run("space"));
        Run("SoundDelta");
        Assert.False(AudioListener.pause);
        Assert.Equal("soundOn", Get<Image>("Sound").sprite.name);
        Assert.Equal(0, Pref("SoundOn"));
    }

    [Fact]
    public void Exit()
    {
        Boot("Pokaz=3");
        // Pokaz=3 makes exiting show an interstitial and reset the counter to 0.
        Assert.Contains("ad: interstitial shown", Run("ExitGame"));
        Assert.True(Engine.quit);
        Assert.Equal(0, Pref("Pokaz"));
    }

    [Fact]
    public void ShopBrowsing()
    {
        Boot();
        Run("Shop");
        // Opening the shop stores price 2 for ship 0 and character 0, which marks them as owned.
        Assert.Equal(2, Pref("priceSh0"));
        Assert.Equal(2, Pref("priceCh0"));
        Assert.Equal("already\nchosen", Text("ShipLabel"));
        Run("ShipUp");
        Assert.Equal(("ship1a", "ship1b"), (Get<Image>("ShipA").sprite.name, Get<Image>("ShipB").sprite.name));
        Assert.Equal("buy\nfor 50", Text("ShipLabel"));
        // Down twice from ship 1 goes 1, 0 and then wraps to 2; CharDown from 0 wraps to char2 the
        // same way.
        Run("ShipDown", "ShipDown");
        Assert.Equal("ship2b", Get<Image>("ShipB").sprite.name);
        Run("CharDown");
        Assert.Equal("char2", Get<Image>("Char").sprite.name);
        Assert.Equal("buy\nfor 80", Text("CharLabel"));
        Run("CharUp");
        Assert.Equal("already\nchosen", Text("CharLabel"));
    }

    [Fact]
    public void ShopBuying()
    {
        Boot("Cashs=100");
        // Ship 1 costs 50: cash 100 becomes 50, spent 50, Shipnum 1.
        Assert.Contains("sound: succes", Run("Shop", "ShipUp", "ChooseShip"));
        Assert.Equal((50, 50, 1), (Pref("Cashs"), Pref("Spent"), Pref("Shipnum")));
        Assert.Equal("already\nchosen", Text("ShipLabel"));
        Run("ShipDown");
        Assert.Equal("choose", Text("ShipLabel"));
        // Char2 costs 80, more than the 50 left, so that choice fails; two CharUp steps go 2, 0, 1
        // and char1 brings cash to 20.
        Run("CharDown", "ChooseChar", "CharUp", "CharUp", "ChooseChar", "wait 1");
        Assert.Equal((20, 1), (Pref("Cashs"), Pref("Charnum")));
        // ShopCash reads cash / spent: 20 left, 50 plus 30 spent.
        Assert.Equal("cash: 20  /  80", Text("ShopCash"));
        var run = Run("PlayGame", "show");
        Assert.Contains("ship1a -2.3 2.5", run);
        Assert.Contains("char1 -2.3 2.5", run);
    }

    [Fact]
    public void RunStartAndScore()
    {
        Boot("hScore=3", "Cashs=7");
        Run("PlayGame");
        Assert.Equal(("3", "7"), (Text("Record"), Text("Cash")));
        Assert.Contains("ship0a", Run("show"));
        Run("wait 0.8");
        // Score is the camera's x cut to an int; past 4 it beats hScore=3, so Record shows new
        // record.
        Assert.Equal(((int)Camera.x).ToString(), Text("Score"));
        Assert.True(Camera.x > 4);
        var record = Get<Text>("Record");
        Assert.Equal("new record", record.text);
        // Twenty samples 0.05 s apart cover one second, during which the label's alpha must hit
        // both 0 and 1, so it blinks.
        var alphas = Enumerable.Range(0, 20).Select(_ => { Run("wait 0.05"); return record.color.a; }).ToList();
        Assert.Contains(0, alphas);
        Assert.Contains(1, alphas);
    }

    [Fact]
    public void Jump()
    {
        Boot();
        Run("PlayGame", "wait 0.3");
        var ship = Get<Rigidbody2D>("Ship");
        Assert.True(ship.velocity.y < 0);
        Assert.Contains("sound: jump", Run("space"));
        // A jump sets vertical speed to exactly 6, whatever it was; half a second later the ship
        // falls again but is still above its jump height.
        Assert.Equal(6, ship.velocity.y);
        float y = ship.transform.position.y;
        Run("wait 0.5");
        Assert.True(ship.velocity.y < 0 && ship.transform.position.y > y);
        Assert.Contains("sound: jump", Run("tap 800 300"));
        Assert.Equal(6, ship.velocity.y);
    }

    [Fact]
    public void Generation()
    {
        Boot();
        Run("PlayGame");
        var seen = new HashSet<string>();
        for (int i = 0; i < 15; i++)
        {
            Fly(1);
            // Trailing digits are cut so numbered copies such as Planet3 count as one kind.
            foreach (var g in Engine.Scene().Where(g => g.activeInHierarchy)) seen.Add(g.name.TrimEnd("0123456789".ToCharArray()));
        }
        Assert.Superset(new HashSet<string> { "Planet", "Crystal", "Asteroid", "Comet", "Smoke" }, seen);
        // No active sprite may stay more than 9 units behind the camera above y -6 after 15
        // seconds of flight.
        Assert.DoesNotContain(Engine.Scene(), g => g.activeInHierarchy && g.GetComponent<SpriteRenderer>() != null && g.transform.position.x < Camera.x - 9 && g.transform.position.y > -6);
        Assert.Contains(Engine.Scene(), g => g.name == "Fone" && g.transform.position.x > 21);
        Assert.False(GameObject.Find("FonePlanet1"));
        Assert.True(GameObject.Find("FonePlanet2"));
    }

    [Fact]
    public void LevelUp()
    {
        Boot();
        Run("PlayGame");
        var generation = Get<Generation>("Main Camera");
        Fly(17);
        // 17 seconds of flight reach the first level: cash +10 and smaller generation ranges.
        Assert.Contains("LevelUp: Level UP!\\ncash +10", Run("show"));
        Assert.Equal("10", Text("Cash"));
        Assert.True(generation.maxPlotn < 1 && generation.minPlotn < 0.5f);
        Run("wait 4");
        // Moving the camera transform straight to x 200.5 triggers the second level, +20, so cash
        // goes 10 to 30.
        Get<CameraScrpt>("Main Camera").my.position = new Vector3(200.5f, 0);
        Assert.Contains("LevelUp: Level UP!\\ncash +20", Run("show", "show"));
        Assert.Equal("30", Text("Cash"));
        Assert.Equal(4, generation.asteroidRedk);
    }

    [Fact]
    public void Crystals()
    {
        Boot("Cashs=5");
        Run("PlayGame");
        Assert.Contains("sound: coin", Touch(false));
        Assert.Equal("6", Text("Cash"));
        Touch(true);
        Assert.Contains("BonusInfo: CASH +100", Run("show"));
        Assert.Equal("106", Text("Cash"));
    }

    [Fact]
    public void Crash()
    {
        Boot("hScore=50", "Cashs=5");
        // With seed 7 and nothing dodged, the ship crashes within 1.2 s.
        var crash = Run("PlayGame", "wait 1.2");
        Assert.Contains("sound: boom", crash);
        Assert.True(GameObject.Find("Explosion"));
        Assert.Null(GameObject.Find("Ship"));
        // At the crash only Crashes rises; hScore and Cashs stay as saved.
        Assert.Equal((1, 50, 5), (Pref("Crashes"), Pref("hScore"), Pref("Cashs")));
        Run("wait 1");
        var info = Text("FinishInfo").Split('\n');
        // FinishInfo lines: distance, gap to the record 50, then 0 and the saved cash 5.
        Assert.Equal(50 - int.Parse(info[0]), int.Parse(info[1]));
        Assert.Equal(new[] { "0", "5" }, info[2..]);
        Assert.Equal("RESPAWN FOR 10?", Text("Respawn"));
        // The finish freezes time and raises the interstitial counter by one.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Pref("Pokaz"));
    }

    [Fact]
    public void Respawn()
    {
        Boot("Cashs=30");
        Run("PlayGame", "wait 2.2");
        float crashedAt = Camera.x;
        Assert.Contains("sound: res", Run("Respawn"));
        var cash = Get<Text>("Cash");
        // The first respawn costs 10: cash 30 becomes 20 and spent 10.
        Assert.Equal(("20", 10), (cash.text, Pref("Spent")));
        Assert.True(Get<migalka>("Ship").enabled);
        Run("wait 1.9");
        Assert.True(GameObject.Find("Ship"));
        // After respawn a planet waits more than 9 units past where the ship crashed.
        Assert.Contains(Engine.Scene(), g => g.name.StartsWith("Planet") && g.activeInHierarchy && g.transform.position.x > crashedAt + 9);
        Run("wait 1.3");
        // The price doubles after each respawn: 10, 20, 40; with cash 0 the third one prints only
        // err and the ship stays gone.
        Assert.Equal("RESPAWN FOR 20?", Text("Respawn"));
        Run("Respawn", "wait 3.3");
        Assert.Equal("RESPAWN FOR 40?", Text("Respawn"));
        Assert.Equal("0", cash.text);
        Assert.Equal("sound: err\n", Run("Respawn").Replace("\r", ""));
        Assert.Null(GameObject.Find("Ship"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseAndResume()
    {
        Boot("hScore=80", "Cashs=9");
        Run("PlayGame", "wait 0.5", "Pause");
        float x = Camera.x;
        // The pause panel copies score, record and cash; jumps are ignored and the camera does not
        // move until Resume.
        Assert.Equal(new[] { ((int)x).ToString(), "80", "9" }, new[] { Text("PauseScore"), Text("PauseRecord"), Text("PauseCash") });
        Assert.Null(GameObject.Find("Panel"));
        Assert.DoesNotContain("sound: jump", Run("space"));
        Run("wait 1");
        Assert.Equal(x, Camera.x);
        Run("Resume", "wait 0.1");
        Assert.True(Camera.x > x);
        Assert.Null(GameObject.Find("PausePanel"));
    }

    [Fact]
    public void MenuAndRestart()
    {
        Boot("Cashs=5");
        Run("PlayGame", "wait 0.5");
        Touch(false);
        Assert.Contains("scene: Menu", Run("Menu"));
        // The menu shows the record from this run, 0 crashes, cash 5 plus one crystal, 0 spent.
        Assert.Equal($"\n\n{Pref("hScore")}\n0\n6\n0", Text("Stats"));
        Assert.True(Pref("hScore") > 2);
        Run("PlayGame", "wait 2.5");
        // Restart reloads the Asteroid scene with the camera back near 0, time running and a ship.
        Assert.Contains("scene: Asteroid", Run("Restart"));
        Assert.True(Camera.x < 1);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("Ship"));
    }
}
