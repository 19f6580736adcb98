// The host's part, which the Unity engine plays in the game: builds the menu and race scenes in code from
// src's classes (no scene files; textures and sound clips are blank, named placeholders), feeds the input
// read from standard input, runs the frames and prints what the screen would show.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns text into play: Main prints a Report after Start and after each input line, which becomes
/// either a pointer event on a menu button or keys, buttons and axes held for some seconds. Start
/// resets the Host, registers the two scene builders in build order and runs one frame, in which
/// Host.Frame builds the menu. Menu and Examen run only when Host.Frame loads their scene. Button
/// fills the buttons table that Pointer looks up.
/// </summary>
public static class Race
{
    /// <summary>
    /// Filled by Button when the menu builds, keyed by button name. Entries are replaced by name
    /// and never removed, and a name never stored makes Pointer throw KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<string, (System.Action hover, System.Action leave, System.Action click)> buttons =
        new Dictionary<string, (System.Action, System.Action, System.Action)>();

    public static void Main()
    {
        Start();
        System.Console.Write(Report());
        string line;
        // Stops at end of input or once a frame sets Host.quit; the line that caused the quit
        // still gets its Report.
        while (!Host.quit && (line = System.Console.ReadLine()) != null)
        {
            var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            System.Console.WriteLine("> " + line);
            // Only two words starting with hover, leave or click make a pointer event, as in
            // "click Start". "1.5 Gas p1stick=1" holds Gas with axis p1stick at 1 for 1.5 s. A
            // first word that is not a number makes float.Parse throw.
            if (words.Length == 2 && (words[0] == "hover" || words[0] == "leave" || words[0] == "click"))
                Pointer(words[0], words[1]);
            else
                Hold(float.Parse(words[0], CultureInfo.InvariantCulture), words.Skip(1).ToArray());
            System.Console.Write(Report());
        }
        if (Host.quit) System.Console.WriteLine("The game quit.");
    }

    /// <summary>A new run: registers the scenes in build order and loads the menu.</summary>
    public static void Start()
    {
        Host.Reset();
        // AddScene skips names already registered, so a later Start keeps the first build indices;
        // LoadScene only marks the menu pending for the Frame below.
        SceneManager.AddScene("menu", Menu);
        SceneManager.AddScene("examen", Examen);
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    /// <summary>Holds the named keys and buttons, and axes given as name=value, for that many seconds.</summary>
    public static void Hold(float seconds, params string[] names)
    {
        // Names without '=' are held, and name=value gives an axis. Set forgets the last frame's
        // keys, so each Hold presses its keys anew, even ones the previous Hold held.
        Input.Set(names.Where(n => !n.Contains('=')),
            names.Select(n => n.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture)));
        // Counts frames, not game seconds: 1.5 s makes 75 frames of 0.02 s, and at Time.timeScale
        // 0.001 those frames add only 0.0015 s of game time.
        for (int i = (int)System.Math.Round(seconds / Host.frame); i > 0 && !Host.quit; i--) Host.Frame();
        Input.Set();
    }

    /// <summary>What the event system does when the pointer enters, leaves or clicks a menu button; then one frame.</summary>
    public static void Pointer(string what, string button)
    {
        var (hover, leave, click) = buttons[button];
        (what == "hover" ? hover : what == "leave" ? leave : click)();
        // Host.Frame builds a pending scene first, so a click that loads one shows it in the next
        // Report.
        Host.Frame();
    }

    public static string Report()
    {
        var s = new StringBuilder($"time {F(Time.time)}, scene {SceneManager.GetActiveScene().name}\n");
        foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
            if (t.enabled) s.Append($"  {t.gameObject.name}: {t.text}\n");
        var lights = GameObject.Find("Lights");
        // Lights exists only in the race and is shown while its RawImage is enabled; the sound
        // stays blank until a clip plays.
        if (lights != null && lights.GetComponent<RawImage>().enabled)
            s.Append($"  lights: {lights.GetComponent<RawImage>().texture.name}, last sound {lights.GetComponent<AudioSource>().played?.name}\n");
        foreach (PlayerCarMovement car in UnityEngine.Object.FindObjectsOfType(typeof(PlayerCarMovement)))
            s.Append($"  {car.gameObject.name}: position {V(car.transform.position)}, rotation {V(car.transform.rotation.eulerAngles)}, " +
                $"MoveSpeed {F(car.MoveSpeed)}, engine pitch {F(car.GetComponent<AudioSource>().pitch)}\n");
        foreach (Camera c in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
            s.Append($"  {c.gameObject.name}: position {V(c.transform.position)}, rect ({F(c.rect.x)}, {F(c.rect.y)}, {F(c.rect.width)}, {F(c.rect.height)})\n");
        foreach (Animator a in UnityEngine.Object.FindObjectsOfType(typeof(Animator)))
            s.Append($"  {a.gameObject.name} button: onHover {a.GetBool("onHover")}\n");
        return s.ToString();
    }

    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
    static string V(Vector3 v) => $"({F(v.x)}, {F(v.y)}, {F(v.z)})";

    /// <summary>Build index 0: the main menu.</summary>
    static void Menu()
    {
        var loader = new GameObject("Menu").AddComponent<sceneLoader>();
        Button("Start", loader.loadScene);
        Button("Quit", loader.quitGame);
    }

    static void Button(string name, System.Action click)
    {
        var button = new GameObject(name);
        var animations = button.AddComponent<MenuButtonAnimations>();
        animations.anim = button.AddComponent<Animator>();
        buttons[name] = (animations.MoveButton, animations.MoveButtonBack, click);
    }

    /// <summary>Build index 1: the race, on a round circuit that Player 1 drives clockwise after a straight start.</summary>
    static void Examen()
    {
        // Start/Finish goes first in the LapSystem's list. Its center (-2, 0, 9) makes it span x
        // -6.5 to 2.5 and z -2 to 20, around both cars' starts at (0, 0, 0) and (-4, 0, 0).
        var checkpoints = new[]
        {
            Box("Start/Finish", new Vector3(0, 0, 0), new Vector3(9, 10, 22), "StartFinish", new Vector3(-2, 0, 9)),
            Box("North", new Vector3(19, 0, 37), new Vector3(2, 10, 12)),
            Box("East", new Vector3(38, 0, 18), new Vector3(12, 10, 2)),
            Box("South", new Vector3(19, 0, -1), new Vector3(2, 10, 12)),
        };
        var lapSystem = new GameObject("GameManager").AddComponent<LapSystem>();
        foreach (var checkpoint in checkpoints)
        {
            // As triggers, the checkpoints let the cars pass through; Physics stops a car that
            // enters a solid box.
            checkpoint.isTrigger = true;
            checkpoint.gameObject.AddComponent<CPcollisionChecker>();
            lapSystem.checkpoints.Add(checkpoint.gameObject);
        }
        lapSystem.positionText = Text("Position");
        lapSystem.winText = Text("Win");
        lapSystem.maxLaps = 3;

        var lights = new GameObject("Lights");
        lights.AddComponent<RawImage>();
        lights.AddComponent<AudioSource>();
        var sequence = lights.AddComponent<StartLightSequence>();
        sequence.Lights = new[] { "lights off", "red 1", "red 2", "red 3" }.Select(n => new Texture { name = n }).ToArray();
        sequence.honk = new[] { new AudioClip { name = "honk" }, new AudioClip { name = "last honk" } };

        var split = new GameObject("Split screen").AddComponent<splitScreenEnabler>();
        split.p1Cam = Car("Player 1", new Vector3(0, 0, 0));
        split.p2Cam = Car("Player 2", new Vector3(-4, 0, 0));
        split.insertControllerText = Text("Waiting");

        // Its top is at y -0.6, under a car's box (y -0.5 to 0.5), so a car never overlaps it and
        // meets it only by rays. It ends at z 48.
        Box("Ground", new Vector3(16, -1.1f, 18), new Vector3(60, 1, 60));
        Box("Tunnel", new Vector3(32, 0, 31), new Vector3(8, 10, 8), "tunnel").isTrigger = true;
        // The collider stays axis-aligned, so the -20° turn shows only in transform.up, which
        // Physics gives as the normal of a ray that hits this box.
        Box("Slope", new Vector3(32, -0.9f, 5), new Vector3(8, 1, 8), "slope").transform.rotation = Quaternion.Euler(-20, 0, 0);
        // Spans z 56 to 64, beyond the ground's edge, with its top at y -0.5, so a car overlaps it
        // only after sinking below y 0.
        Box("Respawn", new Vector3(16, -10.5f, 60), new Vector3(60, 20, 8)).gameObject.AddComponent<Respawning>();
    }

    static BoxCollider Box(string name, Vector3 position, Vector3 size, string tag = "Untagged", Vector3 center = default)
    {
        var box = new GameObject(name) { tag = tag };
        box.transform.position = position;
        var collider = box.AddComponent<BoxCollider>();
        collider.size = size;
        collider.center = center;
        return collider;
    }

    static Text Text(string name) => new GameObject(name).AddComponent<Text>();

    /// <summary>A car tagged with its player's name, and the camera that follows it.</summary>
    static Camera Car(string name, Vector3 position)
    {
        var car = new GameObject(name) { tag = name };
        car.transform.position = position;
        car.AddComponent<Rigidbody>().mass = 20;
        car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        car.AddComponent<AudioSource>();
        var movement = car.AddComponent<PlayerCarMovement>();
        movement.maxSpeed = 30;
        movement.turningspeed = 90;
        movement.drift = 20;
        movement.caster = car;
        movement.par = car.AddComponent<ParticleSystem>();
        var laps = car.AddComponent<PlayerLapCounter>();
        laps.lapTimeText = Text(name + " lap time");
        laps.notedLapTimeText = Text(name + " noted lap time");
        laps.lapText = Text(name + " lap");

        var camera = new GameObject(name + " camera");
        var follow = camera.AddComponent<CameraFollow>();
        follow.Player = car;
        follow.offset = new Vector3(0, 25, 0);
        car.AddComponent<CameraMovementController>().Cam = camera;
        // splitScreenEnabler gets this Camera. After Space, the tests find Player 1 on the top
        // half of the screen and Player 2 on the bottom.
        return camera.AddComponent<Camera>();
    }
}
