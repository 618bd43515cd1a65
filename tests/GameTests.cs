/*
 * Drives the example's scenes through the same calls the console host uses (Example.Start, Wait,
 * Click and the Input fields) and asserts on what a player would see: labels, panels, positions,
 * tag counts, printed lines and saved settings. Menu and Game set up each test with a fresh
 * temporary PlayerPrefs file seeded from a space-separated string, console output captured for
 * Said, and cleared input and Host.quit. Time moves only through Example.Wait, in frames of 1/60
 * second, so every duration in the asserts counts those frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Engine state and Global are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scenes through the host's controls and reads what the user sees.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects every console line the test causes, and Said counts the lines equal to a given
    /// text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    static GamePlay Play => Example.Play;
    static GameObject Player => GameObject.Find("Player");

    // The example from its menu, with PlayerPrefs of the test's own, such as "highscore=3 music=0".
    void Menu(string prefs = "", bool tilt = false)
    {
        // Each setup gets a new file, so no test reads another test's records. Setting path also
        // drops any values cached from the old file.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        File.WriteAllLines(PlayerPrefs.path, prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        Console.SetOut(output);
        Input.axes.Clear();
        Input.keys.Clear();
        Input.acceleration = default;
        Host.quit = false;
        Example.Start(tilt);
        // Six frames, so Start has run on the menu's behaviours.
        Example.Wait(0.1f);
    }

    // The Game scene after btnPlay; hazard waves are held back unless asked for.
    void Game(string prefs = "gameRunCount=1", bool tilt = false, bool waves = false)
    {
        Menu(prefs, tilt);
        Example.Click("btnPlay");
        // The click loads scene 1 at once, but Host.Frame calls Start only on the next frame, so
        // this value is set before any frame of the new scene runs.
        if (!waves)
            Play.GetComponent<GenerateGameBirds>().startWait = 1000;
        Example.Wait(0.1f);
    }

    // A copy of the game's own hazard prefab, dropped on the player (or ahead of it), and three frames.
    static void Drop(string tag, float ahead = 0)
    {
        // Copying the spawner's own prefab gives the drop the same components and values as a
        // spawned hazard.
        GameObject prefab = Play.GetComponent<GenerateGameBirds>().hazards.First(h => h.tag == tag);
        UnityEngine.Object.Instantiate(prefab, Player.transform.position + new Vector3(0, 0, ahead), Quaternion.identity);
        // Three frames, since Round(0.05 × 60) = 3.
        Example.Wait(0.05f);
    }

    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>
    /// Only live objects are counted; prefabs are never active in the hierarchy, so the templates
    /// are left out.
    /// </summary>
    static GameObject[] Hazards() => Example.hazardTags.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();

    // What the saved file holds, read anew as the next run would.
    static int Saved(string key)
    {
        // Assigning the same path again drops the cache, so GetInt reads the file. A result of -1
        // means the key was never saved.
        PlayerPrefs.path = PlayerPrefs.path;
        return PlayerPrefs.GetInt(key, -1);
    }

    // x at xMin and y at 0; z at zMin, then one frame's forward step.
    static void AssertClamped(Vector3 at)
    {
        Assert.Equal(-5f, at.x);
        Assert.Equal(0f, at.y);
        Assert.InRange(at.z, 0f, 1.2f);
    }

    /// <summary>
    /// Lines are trimmed, so "\r\n" endings still match.
    /// </summary>
    int Said(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void MenuStartsAdsKeepsAwakeAndShowsRecords()
    {
        // These are set to other values first, so the asserts show that the menu sets them.
        Time.timeScale = 0;
        Screen.sleepTimeout = 0;
        Menu("highscore=42 highestbird=7");
        Assert.Equal(1, Said("ConsoliAds initialize True"));
        Assert.Equal(1, Said("ConsoliAds banner 0"));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("42", Example.Menu.highscoreText.text);
        Assert.Equal("7", Example.Menu.higestbirds.text);
    }

    [Theory]
    [InlineData("music=1", true, false, 1f)]
    [InlineData("music=0", false, true, 0f)]
    [InlineData("music=5", true, false, 0.5f)]
    public void MenuRestoresMusicSettingAndLeavesOtherValues(string prefs, bool on, bool off, float volume)
    {
        // The volume starts at 0.5, so the third row shows that music=5, neither 0 nor 1, leaves
        // the volume as it was and shows MusicON.
        AudioListener.volume = 0.5f;
        Menu(prefs);
        Assert.Equal(on, Example.Menu.MusicON.activeSelf);
        Assert.Equal(off, Example.Menu.MusicOFF.activeSelf);
        Assert.Equal(volume, AudioListener.volume);
    }

    [Fact]
    public void MenuButtonsOpenStoresExitQuitAndPlay()
    {
        Menu();
        Example.Click("btnRatus");
        Example.Click("btnMoreGame");
        Assert.Equal(1, Said("OpenURL https://play.google.com/store/apps/details?id=com.example.flyingbird"));
        Assert.Equal(1, Said("OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio"));
        Example.Click("btnexit");
        Assert.True(Example.Menu.Exit.activeSelf && !Example.Menu.mainMenu.activeSelf);
        Example.Click("btnNo");
        Assert.True(!Example.Menu.Exit.activeSelf && Example.Menu.mainMenu.activeSelf);
        Example.Click("btnYes");
        Assert.True(Host.quit);
        // Reset so that the second quit button is checked on its own.
        Host.quit = false;
        Example.Click("btnQuit");
        Assert.True(Host.quit);
        Example.Click("btnPlay");
        Assert.Equal(1, Said("ConsoliAds interstitial 0"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MusicButtonsMuteUnmuteAndSave()
    {
        Menu();
        Example.Click("MusicConditionON");
        Assert.True(Example.Menu.MusicOFF.activeSelf && !Example.Menu.MusicON.activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        // Saved rereads the file, so this also shows that the menu called PlayerPrefs.Save.
        Assert.Equal(0, Saved("music"));
        Example.Click("MusicConditionOFF");
        Assert.True(Example.Menu.MusicON.activeSelf && !Example.Menu.MusicOFF.activeSelf);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1, Saved("music"));
    }

    [Fact]
    public void MenuBackdropSpawnsWavesAtItsPoint()
    {
        Menu();
        // This is 0.9 s in, counting Menu's own 0.1 s, while the generator's startWait is 1.
        Example.Wait(0.8f);
        Assert.Equal(0, Hazards().Length);
        Example.Wait(2.6f);
        GameObject[] wave = Hazards();
        Assert.Equal(3, wave.Length);
        Assert.All(wave, hazard => Assert.Equal(0f, hazard.transform.position.x));
        Example.Wait(3.5f);
        GameObject next = Hazards().Single();
        // A hazard spawned at z 100 and flying back at 30 a second is between 55 and 85 from 0.5
        // to 1.5 s after spawning.
        Assert.InRange(next.transform.position.z, 55f, 85f);
    }

    [Fact]
    public void TutorialOpensPausedUntilContinueAndNextRunSkipsIt()
    {
        // Without Game's default gameRunCount=1 this counts as a first run, which opens the
        // tutorial.
        Game("highscore=15");
        Assert.Equal("0", Play.score.text);
        Assert.Equal("0", Play.Birdcount.text);
        Assert.Equal(100f, Play.heatlbar.value);
        Assert.Equal("15", Play.HihgScoreText.text);
        Assert.True(Play.tutorial_Screen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Example.Click("btnContinue");
        Assert.False(Play.tutorial_Screen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Example.Click("btnInfo");
        Assert.True(Play.tutorial_Screen.activeSelf);
        Assert.Equal(0, Time.timeScale);

        // This rereads the file the first run saved. Without a new Menu call the same output and
        // file carry on, and the saved run count skips the tutorial.
        PlayerPrefs.path = PlayerPrefs.path;
        Example.Start(false);
        Example.Click("btnPlay");
        Example.Wait(0.1f);
        Assert.False(Play.tutorial_Screen.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void KeyboardFlockSteersInsideBoundsFliesForwardAndGrowsOnQ()
    {
        Game();
        // Three followers, from beginsize.
        Assert.Equal(3, Count("childbird"));
        Input.axes["Horizontal"] = -1;
        // A value of -10 pushes far below zMin, and -1 drives x to xMin.
        Input.axes["Vertical"] = -10;
        Example.Wait(1);
        AssertClamped(Player.transform.position);
        Input.axes.Clear();
        Example.Wait(1);
        Vector3 head = Player.transform.position;
        Assert.InRange(head.z, 70f, 72f);
        Assert.All(GameObject.FindGameObjectsWithTag("childbird"), bird => Assert.True(Vector3.Distance(bird.transform.position, head) < 0.5f));
        Input.keys.Add(KeyCode.Q);
        Example.Wait(0.1f);
        // Six frames with Q held add six followers: 3 + 6 = 9.
        Assert.Equal(9, Count("childbird"));
    }

    [Fact]
    public void TiltFlockSteersByAcceleration()
    {
        Game(tilt: true);
        Assert.True(Player.GetComponent<Done_PlayerController>() != null);
        Input.acceleration = new Vector3(-1, 0, -10);
        Example.Wait(1);
        AssertClamped(Player.transform.position);
        Input.acceleration = new Vector3(0, 0, 1);
        Example.Wait(1);
        Assert.InRange(Player.transform.position.z, 78.5f, 80f);
    }

    [Fact]
    public void BirdJoinsTheFlockAndScoresByFlockSize()
    {
        Game();
        Drop("BirdB");
        Assert.Equal(0, Count("BirdB"));
        Assert.Equal(4, Count("childbird"));
        Assert.Equal("5", Play.score.text);
        Assert.Equal("4", Play.Birdcount.text);
        Assert.Equal(1, Said("sound pickup"));
    }

    [Fact]
    public void FruitHealsTenUnlessHealthIsExactlyHundred()
    {
        Game();
        foreach (string fruit in new[] { "pear", "stawberry", "apple" })
        {
            // Reset before each drop. At exactly 100 the fruit adds nothing, but at 95 it adds 10,
            // to 105, above 100.
            Global.Health = 100;
            Drop(fruit);
            Assert.Equal(100f, Global.Health);
            Global.Health = 95;
            Drop(fruit);
            Assert.Equal(105f, Global.Health);
            Assert.Equal(0, Count(fruit));
        }
    }

    [Fact]
    public void FlowerClearsEnemiesAndSpeedsTheFlockForTwoSeconds()
    {
        Game();
        // Dropped 60 and 80 ahead, the enemies do not touch the player before the flower clears
        // them.
        Drop("Enemybird", 60);
        Drop("Enemybird", 80);
        Drop("flower");
        Assert.Equal(0, Count("Enemybird"));
        Assert.Equal(0, Count("flower"));
        Done_PlayerContr flock = Player.GetComponent<Done_PlayerContr>();
        Assert.Equal(300f, flock.childspeed);
        Example.Wait(2);
        Assert.Equal(70f, flock.childspeed);
    }

    [Fact]
    public void EnemyHitCostsTenAndDropsEveryFollower()
    {
        Game();
        Drop("Enemybird");
        // The bar shows health: 100 − 10 = 90.
        Assert.Equal(90f, Play.heatlbar.value);
        Assert.Equal(0, Count("childbird"));
        Assert.Equal("0", Play.Birdcount.text);
        Assert.Equal(1, Said("sound hit"));
        Assert.False(Global.isGameOver);
    }

    [Fact]
    public void HitAtTenLeavesZeroAndHitAtZeroEndsTheGame()
    {
        // Repeated for both controller classes.
        foreach (bool tilt in new[] { false, true })
        {
            Game(tilt: tilt);
            Global.Health = 10;
            Drop("Enemybird");
            Assert.Equal(0f, Global.Health);
            Assert.False(Global.isGameOver);
            Drop("Enemybird");
            Assert.Equal(0f, Global.Health);
            Assert.True(Global.isGameOver);
        }
    }

    [Fact]
    public void WallEndsTheGameAtOnce()
    {
        Game();
        // The wall covers x 5 to 7, and the player's unit box reaches 0.5 past its centre. They
        // overlap once x passes 4.5, which is inside xMax 5.
        Input.axes["Horizontal"] = 1;
        Example.Wait(1);
        Assert.True(Global.isGameOver);
        Assert.Equal(0f, Global.Health);
    }

    [Fact]
    public void HazardWavesSpawnAheadFlyBackAndStopAfterGameOver()
    {
        Game(waves: true);
        // Game already ran 0.1 s, so at 0.9 s there is no hazard yet, and 0.2 s later, at 1.1 s,
        // there is exactly one.
        Example.Wait(0.8f);
        Assert.Equal(0, Hazards().Length);
        Example.Wait(0.2f);
        GenerateGameBirds spawner = Play.GetComponent<GenerateGameBirds>();
        // 100 + tileLenght 56 = 156, and half a second later 212.
        Assert.Equal(156f, spawner.spawnValues.z);
        GameObject first = Hazards().Single();
        Assert.InRange(first.transform.position.x, -4f, 4f);
        Assert.InRange(first.transform.position.z, 150f, 156f);
        Example.Wait(0.5f);
        Assert.Equal(212f, spawner.spawnValues.z);
        Assert.InRange(first.transform.position.z, 135f, 141f);

        // Set directly. After 3 s the hazards left are recorded, and 4 s more must neither add,
        // remove nor move any of them.
        Global.isGameOver = true;
        Example.Wait(3);
        var still = Hazards().Select(h => h.transform.position).ToList();
        Example.Wait(4);
        Assert.Equal(still, Hazards().Select(h => h.transform.position));
    }

    [Fact]
    public void BoundaryDestroysHazardsButNotThePlayer()
    {
        Game();
        // Only the boundary that rides with the main camera carries the Boundary tag.
        GameObject boundary = GameObject.FindGameObjectWithTag("Boundary");
        foreach (GameObject prefab in Play.GetComponent<GenerateGameBirds>().hazards)
            UnityEngine.Object.Instantiate(prefab, boundary.transform.position, Quaternion.identity);
        // A copy of the boundary is placed right on the player, to show that the player survives
        // touching it.
        UnityEngine.Object.Instantiate(boundary, Player.transform.position, Quaternion.identity);
        Example.Wait(0.05f);
        Assert.Equal(0, Hazards().Length);
        // Compared with the engine's ==, which treats a destroyed object as null.
        Assert.True(Player != null);
    }

    [Fact]
    public void DeathShowsGameOverSavesRecordsAndShowsAnAd()
    {
        Game("gameRunCount=1 highscore=10 highestbird=2");
        // Two birds make a flock of five, above the stored 2, so highestbird is saved at once.
        Drop("BirdB");
        Drop("BirdB");
        Assert.Equal(5, Saved("highestbird"));
        Assert.Equal("5", Play.TotalbirdText.text);
        Vector3 at = Player.transform.position;
        // At zero health the next hit ends the game.
        Global.Health = 0;
        Drop("Enemybird");
        GameObject particle = GameObject.Find("deadPartical(Clone)");
        Assert.True(Vector3.Distance(particle.transform.position, at) < 1);
        // Destroying parentPlayer takes the Player child with it.
        Assert.True(GameObject.Find("parentPlayer") == null && Player == null);
        Example.Wait(1.2f);
        // About 1.2 s after the hit the record note is up but the game-over panel is not. The
        // panel is showing by 2.1 s.
        Assert.True(Play.achivedScoreNote.activeSelf);
        Assert.False(Play.gameOverPanel.activeSelf);
        Example.Wait(0.9f);
        Assert.True(Play.gameOverPanel.activeSelf && !Play.gameOn.activeSelf);
        Assert.True(particle == null);
        // The score of 11 beats the stored 10.
        Assert.Equal(11, Saved("highscore"));
        Assert.Equal("11", Play.HihgScoreText.text);
        Assert.Equal(1, Said("ConsoliAds interstitial 0"));
        Example.Wait(1);
        // A second interstitial follows one second later.
        Assert.Equal(2, Said("ConsoliAds interstitial 0"));
        Example.Click("btncongomsg");
        Assert.False(Play.achivedScoreNote.activeSelf);
    }

    [Fact]
    public void LowerScoreLeavesTheHighScoreAndShowsNoNote()
    {
        Game("gameRunCount=1 highscore=10");
        Drop("BirdB");
        Global.Health = 0;
        Drop("Enemybird");
        Example.Wait(2.5f);
        Assert.True(Play.gameOverPanel.activeSelf);
        Assert.False(Play.achivedScoreNote.activeSelf);
        // This reads the value in memory, not the file: the stored 10 still stands.
        Assert.Equal(10, PlayerPrefs.GetInt("highscore", 0));
        Assert.Equal("10", Play.HihgScoreText.text);
    }

    [Fact]
    public void PauseFreezesPlayAndSceneButtonsReloadOrLeave()
    {
        Game();
        Example.Click("btnPause");
        Assert.Equal(1, Said("ConsoliAds interstitial 1"));
        Assert.True(Play.gamePause.activeSelf && !Play.gameOn.activeSelf);
        Vector3 at = Player.transform.position;
        Example.Wait(0.5f);
        Assert.Equal(at, Player.transform.position);
        Example.Click("btnResume");
        Assert.True(!Play.gamePause.activeSelf && Play.gameOn.activeSelf);
        Assert.Equal(1, Time.timeScale);
        foreach (string reload in new[] { "btnRestart", "GameOverbtnResume" })
        {
            GamePlay before = Play;
            Example.Click(reload);
            // A reload builds a new GamePlay, so a different instance shows the scene was rebuilt.
            Assert.NotSame(before, Play);
            Assert.Equal(1, Application.loadedLevel);
        }
        Example.Click("btnBackToMenu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void UnknownButtonChangesNothing()
    {
        Game();
        // The whole status line must stay unchanged.
        string before = Example.Status();
        Example.Click("btnNothing");
        Assert.Equal(before, Example.Status());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CamerasFollowThePlayerAndTheMainOneStaysWhenItIsGone()
    {
        Game();
        Example.Wait(1);
        Vector3 player = Player.transform.position;
        Transform main = GameObject.Find("Main Camera").transform;
        // After 1 s the main camera sits at the player plus its starting offset (0, 10, -15), and
        // Camera sits 10 behind the player in z.
        Assert.True(Vector3.Distance(main.position, player + new Vector3(0, 10, -15)) < 0.01f);
        Assert.True(Vector3.Distance(GameObject.Find("Camera").transform.position, player - new Vector3(0, 0, 10)) < 0.01f);
        Global.Health = 0;
        Drop("Enemybird");
        // Recorded after the death; one more second must not move the main camera.
        Vector3 left = main.position;
        Example.Wait(1);
        Assert.Equal(left, main.position);
    }
}
