// The host's part for the engine stand-in: builds the Menu and Game scenes, then plays them from
// commands typed one a line, printing a status line after each (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Any argument exactly "tilt" makes BuildGame attach Done_PlayerController rather than
// Done_PlayerContr.
Example.Start(args.Contains("tilt"));
Console.WriteLine(Example.Status());
string line;
// Host.quit is tested before each read, so after Application.Quit no further line is read. End of
// input, or a line that trims to "quit", also stops the loop.
while (!Host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // Runs of spaces give no empty words. A blank line gives no words at all, so FirstOrDefault is
    // null and the default branch prints the command list.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // The invariant culture reads "0.5" the same way in any locale. A missing word or a non-number
    // throws, and nothing here catches it.
    float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
    switch (words.FirstOrDefault())
    {
        case "wait": Example.Wait(Number(1)); break;
        case "axis": Input.axes["Horizontal"] = Number(1); Input.axes["Vertical"] = Number(2); break;
        case "tilt": Input.acceleration = new Vector3(Number(1), 0, Number(2)); break;
        // Replaces the whole held set, so "keys" alone releases every key. Names match KeyCode
        // ignoring case.
        case "keys":
            Input.keys.Clear();
            foreach (string key in words.Skip(1))
                Input.keys.Add(Enum.Parse<KeyCode>(key, true));
            break;
        case "click": Example.Click(words[1]); break;
        default: Console.WriteLine("commands: wait SECONDS, axis H V, tilt X Z, keys K..., click NAME, quit"); break;
    }
    Console.WriteLine(Example.Status());
}

/// <summary>
/// The scenes, as plain objects with values that make the game playable, and the host's controls.
/// </summary>
public static class Example
{
    /// <summary>
    /// BuildGame makes one hazard prefab per tag, in this order. Status and the tests count live
    /// objects by these same tags.
    /// </summary>
    public static readonly string[] hazardTags = { "BirdB", "Enemybird", "pear", "stawberry", "apple", "flower" };
    public static menu Menu;
    public static GamePlay Play;
    /// <summary>
    /// Label, Panel, View and BuildGame's slider fill these lists for Status. Clear empties them at
    /// each build, so only the loaded scene's objects are listed.
    /// </summary>
    static readonly List<Text> texts = new List<Text>();
    static readonly List<Slider> sliders = new List<Slider>();
    static readonly List<GameObject> panels = new List<GameObject>();
    static readonly List<Camera> cameras = new List<Camera>();

    /// <summary>Scene 0 is "Menu", scene 1 "Game"; tilt steers the flock by tilt.</summary>
    public static void Start(bool tilt)
    {
        // Cleared first so that a second Start replaces the scenes instead of appending to them.
        // The list order gives the numbers 0 and 1 that LoadLevel and Click use.
        Host.levels.Clear();
        Host.levels.Add(("Menu", BuildMenu));
        Host.levels.Add(("Game", () => BuildGame(tilt)));
        Application.LoadLevel(0);
    }

    /// <summary>Runs that many seconds at 60 frames a second.</summary>
    public static void Wait(float seconds)
    {
        // Wait(0.05) runs Math.Round(3) = 3 frames, and Wait(0.1) runs six. Host.Frame scales each
        // 1/60 second by Time.timeScale, so while that is 0 the frames still run but game time
        // stands still.
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
            Host.Frame(1f / 60);
    }

    /// <summary>Presses a button of the scene's menu or GamePlay.</summary>
    public static void Click(string name)
    {
        if (Application.loadedLevel == 0)
            Menu.btnClick(name);
        else
            Play.btnClick(name);
    }

    /// <summary>
    /// The counts come from FindGameObjectsWithTag, which skips prefabs, so the templates are never
    /// counted.
    /// </summary>
    public static string Status()
    {
        var status = new StringBuilder(Host.levels[Application.loadedLevel].name + " |");
        foreach (Text text in texts)
            status.Append($" {text.gameObject.name}={text.text}");
        foreach (Slider slider in sliders)
            status.Append($" {slider.gameObject.name}={slider.value}");
        // A panel under a hidden parent is left out. With Exit shown and mainMenu hidden, MusicON
        // is not listed even though its own activeSelf is still true.
        status.Append(" | panels:").AppendJoin(' ', panels.Where(panel => panel.activeInHierarchy).Select(panel => panel.name));
        GameObject player = GameObject.Find("Player");
        status.Append(player == null ? " | no Player"
            : $" | Player {player.transform.position} followers {GameObject.FindGameObjectsWithTag("childbird").Length}");
        foreach (Camera camera in cameras)
            status.Append($" | {camera.gameObject.name} {camera.transform.position}");
        return status.Append(" |").AppendJoin("", hazardTags.Select(tag => $" {tag}={GameObject.FindGameObjectsWithTag(tag).Length}")).ToString();
    }

    static void BuildMenu()
    {
        Clear();
        Menu = Make("Menu").AddComponent<menu>();
        Menu.mainMenu = Panel("mainMenu", true);
        Menu.Exit = Panel("Exit", false);
        Menu.MusicON = Panel("MusicON", true, Menu.mainMenu);
        Menu.MusicOFF = Panel("MusicOFF", false, Menu.mainMenu);
        Menu.highscoreText = Label("highscoreText", Menu.mainMenu);
        Menu.higestbirds = Label("higestbirds", Menu.mainMenu);
        View("Main Camera", new Vector3(0, 5, -20));
        menubirdgenerator generator = Make("BirdGenerator").AddComponent<menubirdgenerator>();
        generator.hazards = new[] { Hazard("BirdB"), Hazard("Enemybird") };
        generator.spawnValues = new Vector3(0, 0, 100);
        generator.hazardCount = 3;
        generator.spawnWait = 1;
        generator.startWait = 1;
        generator.waveWait = 2;
        Box(Make("Boundary", new Vector3(0, 0, -10)), new Vector3(50, 50, 1)).AddComponent<Done_DestroyByBoundary>();
    }

    static void BuildGame(bool tilt)
    {
        Clear();
        // The player hangs under parentPlayer, so destroying parentPlayer removes the player with
        // it.
        GameObject parent = Make("parentPlayer", default, null, "parentPlayer");
        GameObject player = Box(Make("Player", default, parent, "Player"), new Vector3(1, 1, 1));
        GameObject follower = Make("ChildBird", default, null, "childbird");
        // As a prefab the template is neither updated nor found, so only its copies count as
        // childbird objects.
        follower.isPrefab = true;
        // dynamic lets one block set up either controller. Each member below is bound by name at
        // run time, so both classes need every one of them.
        dynamic flock = tilt ? player.AddComponent<Done_PlayerController>() : player.AddComponent<Done_PlayerContr>();
        flock.xMin = -5f;
        flock.xMax = 5f;
        flock.zMin = 0f;
        // The wall is centred at z 50000 with a depth of 100000, so it spans z 0 to 100000, the
        // same range as zMin to zMax.
        flock.zMax = 100000f;
        flock.speed = 8f;
        flock.childspeed = 70f;
        flock.beginsize = 3;
        flock.ChildBird = follower;
        flock.BodyParts.Add(player.transform);
        flock.audioSource = player.AddComponent<AudioSource>();
        // Clip 0 is named pickup and clip 1 hit. The audio stub prints "sound " followed by the
        // name, and the tests count those lines.
        flock.soundClip = new[] { new AudioClip { name = "pickup" }, new AudioClip { name = "hit" } };

        GameObject mainCamera = View("Main Camera", new Vector3(0, 10, -15));
        mainCamera.AddComponent<CameraFollow>().player = player;
        View("Camera", new Vector3(0, 0, -10)).AddComponent<followobject>();
        // Travels behind the player with the camera, where passed hazards leave.
        Box(Make("Boundary", new Vector3(0, 0, -10), mainCamera, "Boundary"), new Vector3(100, 50, 1)).AddComponent<Done_DestroyByBoundary>();
        // The right edge: steering the player against it ends the game.
        Box(Make("Wall", new Vector3(6, 0, 50000)), new Vector3(2, 2, 100000)).AddComponent<DestoryPlayer>();

        // The spawner shares GamePlay's object, so the tests reach it through Play.GetComponent.
        Play = Make("GamePlay").AddComponent<GamePlay>();
        Play.gameOn = Panel("gameOn", true);
        Play.gamePause = Panel("gamePause", false);
        Play.gameOverPanel = Panel("gameOverPanel", false);
        Play.achivedScoreNote = Panel("achivedScoreNote", false);
        Play.tutorial_Screen = Panel("tutorial_Screen", false);
        Play.score = Label("score", Play.gameOn);
        Play.Birdcount = Label("Birdcount", Play.gameOn);
        Play.HihgScoreText = Label("HihgScoreText", Play.gameOn);
        Play.heatlbar = Make("heatlbar", default, Play.gameOn).AddComponent<Slider>();
        sliders.Add(Play.heatlbar);
        Play.congoScoreText = Label("congoScoreText", Play.gameOverPanel);
        Play.TotalbirdText = Label("TotalbirdText", Play.gameOverPanel);
        Play.deadPartical = Make("deadPartical");
        Play.deadPartical.isPrefab = true;
        GenerateGameBirds spawner = Play.gameObject.AddComponent<GenerateGameBirds>();
        spawner.hazards = hazardTags.Select(Hazard).ToArray();
        // The tests expect spawns between x -4 and 4. They see spawnValues.z read 156 and then
        // 212, steps of tileLenght up from 100.
        spawner.spawnValues = new Vector3(4, 0, 100);
        spawner.hazardCount = 5;
        spawner.spawnWait = 0.5f;
        spawner.startWait = 1;
        spawner.waveWait = 1;
        spawner.tileLenght = 56;
    }

    static void Clear()
    {
        texts.Clear();
        sliders.Clear();
        panels.Clear();
        cameras.Clear();
    }

    /// <summary>
    /// The position is set before parenting, and SetParent keeps world position, so the position
    /// given is a world position. For example, Boundary made at (0, 0, -10) under a camera at (0,
    /// 10, -15) stays at (0, 0, -10).
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = position;
        made.transform.SetParent(parent?.transform);
        return made;
    }

    static GameObject Box(GameObject owner, Vector3 size)
    {
        owner.AddComponent<Collider>().size = size;
        return owner;
    }

    static GameObject Panel(string name, bool active, GameObject parent = null)
    {
        GameObject panel = Make(name, default, parent);
        panel.SetActive(active);
        panels.Add(panel);
        return panel;
    }

    static Text Label(string name, GameObject panel)
    {
        Text text = Make(name, default, panel).AddComponent<Text>();
        texts.Add(text);
        return text;
    }

    static GameObject View(string name, Vector3 position)
    {
        GameObject view = Make(name, position);
        cameras.Add(view.AddComponent<Camera>());
        return view;
    }

    // A prefab flying backward along z, as GenerateGameBirds and menubirdgenerator copy it.
    static GameObject Hazard(string tag)
    {
        GameObject hazard = Box(Make(tag, default, null, tag), new Vector3(1, 1, 1));
        hazard.isPrefab = true;
        // In the wave test a spawned copy goes from z 150–156 to 135–141 in half a second, which
        // is 15 units, or 30 a second.
        hazard.AddComponent<Done_Mover>().speed = -30;
        hazard.AddComponent<Rigidbody>();
        return hazard;
    }
}
