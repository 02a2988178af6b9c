// The example plays the part that Unity plays for the game, with the engine stand-in in stubs/: it
// makes the scenes' objects as the scene files would hold them, runs frames, taps buttons and
// delivers collisions, from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Host builds the menu and three level scenes through Engine and keeps the two menu objects that
/// Showing needs. The ui field lists every panel, button and prompt it made, in the order they were
/// made, and State reads that list.
/// </summary>
public class Host
{
    /// <summary>
    /// Bomb stock by build index (simple, explosive, fire), and stickmen by level.
    /// </summary>
    static readonly int[][] stock = { new[] { 0, 0, 0 }, new[] { 1, 1, 1 }, new[] { 2, 1, 1 }, new[] { 2, 2, 2 } };
    /// <summary>
    /// This array is indexed by level, so index 0 is never read. Each level n places Zombie1 to
    /// Zombien, and level 3 gets three.
    /// </summary>
    static readonly int[] stickmen = { 0, 2, 2, 3 };

    /// <summary>
    /// Only objects made through Ui are listed here. State prunes the entries that compare equal to
    /// null, so objects of an unloaded scene drop out of the state line.
    /// </summary>
    readonly List<GameObject> ui = new List<GameObject>();
    MainMenu mainMenu;
    GameObject exitPanel;

    public Host()
    {
        // With the invariant culture, the "0.00" in State and the parsing of numbers both use a
        // dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset clears the objects, prefs, timers and time scale left by an earlier Host in the
        // same process.
        Engine.Reset();
        Engine.AddScene("Menu", BuildMenu);
        // The order gives Menu build index 0 and LevelN index N, which is the index that stock is
        // read by.
        for (int level = 1; level <= 3; level++)
        {
            // Each lambda needs its own copy. The for variable is shared across iterations, so
            // capturing level itself would give every scene the value 4 it ends at.
            int n = level;
            Engine.AddScene("Level" + n, () => BuildLevel(n));
        }
        // This builds the menu at once and wakes its active objects, so the first state line
        // already shows it.
        Engine.LoadFirstScene();
    }

    public static void Main()
    {
        var host = new Host();
        Console.WriteLine(host.State());
        string line;
        // The loop ends on a typed quit, at the end of input, or once Application.Quit sets
        // HasQuit. Blank lines are skipped.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            if (line.Trim().Length > 0)
                Console.Write(host.Do(line));
    }

    /// <summary>
    /// Follows one command; returns what Debug.Log said meanwhile and the state line.
    /// </summary>
    public string Do(string line)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Debug.Log writes to Console, so while the command runs its log lines go into output,
        // ahead of the state line.
        Console.SetOut(output);
        try
        {
            // Repeated spaces give no empty words. An empty line would make words[0] throw, and
            // the catch below would report that.
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e)
        {
            // Only errors in the command itself land here, such as a missing word or an unknown
            // object. A script's exception is logged by Engine, and the frame goes on.
            output.WriteLine($"cannot follow '{line}': {e.Message}");
        }
        finally
        {
            // Console is restored even after a failure, so Main's own Console.Write reaches the
            // real console.
            Console.SetOut(console);
        }
        output.WriteLine(State());
        return output.ToString();
    }

    void Run(string[] words)
    {
        // A short command fails with a readable message instead of an index error.
        string Word(int i) => i < words.Length ? words[i] : throw new ArgumentException("a word is missing");
        float Number(int i) => float.Parse(Word(i), CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "click":
                Click(Word(1));
                break;
            case "wait":
                // Each frame is 1/60 s, so "wait 0.5" runs 30 frames. "wait 0.001" rounds to 0
                // frames and runs none.
                for (int frames = (int)Math.Round(Number(1) * 60); frames > 0; frames--)
                    Engine.Frame();
                break;
            case "hit":
                // Both objects get OnCollisionEnter2D. If either one lacks an enabled solid
                // collider, nothing happens and nothing is reported.
                Engine.Collide(Find(Word(1)), Find(Word(2)));
                break;
            case "touch":
                // Only the first object is told, and only when it has an enabled trigger collider.
                Engine.Trigger(Find(Word(1)), Find(Word(2)));
                break;
            case "push":
                // Only a Dynamic body is moved by Frame, so pushing a Kinematic piece changes its
                // velocity but not its position.
                var body = Find(Word(1)).GetComponent<Rigidbody2D>() ?? throw new ArgumentException(words[1] + " has no body");
                body.velocity = new Vector2(Number(2), Number(3));
                // The fifth word is optional and sets the spin in degrees per second.
                if (words.Length > 4)
                    body.angularVelocity = Number(4);
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>
    /// Taps the showing button of that name; a hidden or disabled one takes no tap.
    /// </summary>
    void Click(string name)
    {
        // This check covers inactive objects too. A hidden button of that name therefore raises no
        // error, it just takes no tap.
        if (!Engine.Objects().Any(g => g.name == name && g.GetComponent<Button>() != null))
            throw new ArgumentException("no button named " + name);
        // Among buttons with the same name, the first showing one wins. For example, "click
        // Restart" taps the Restart on whichever of the pause, win or lose panels is showing.
        var button = Engine.Objects().FirstOrDefault(g => g.name == name && Showing(g))?.GetComponent<Button>();
        if (button != null && button.enabled)
            button.onClick.Invoke();
    }

    /// <summary>
    /// The first active object of that name in the loaded scenes.
    /// </summary>
    public GameObject Find(string name) =>
        GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    /// <summary>
    /// Active with its parents; the exit prompt lies behind the menu's three panels.
    /// </summary>
    bool Showing(GameObject go) =>
        go.activeInHierarchy && !(exitPanel != null && (go == exitPanel || go.transform.parent == exitPanel.transform) &&
            (mainMenu.MenuObj.activeSelf || mainMenu.LevelSelectionObj.activeSelf || mainMenu.LoadingObj.activeSelf));

    /// <summary>
    /// The scene; the panels, buttons and prompts showing; in a level, the HUD's bomb counters,
    /// the enemies left and the camera's x.
    /// </summary>
    public string State()
    {
        // This keeps only live objects, so a scene change can't leave names from the old scene
        // behind.
        ui.RemoveAll(g => g == null);
        var line = $"[{SceneManager.GetActiveScene().name}] showing: {string.Join(" ", ui.Where(Showing).Select(g => g.name))}";
        // Only a level has an OnMouse, so in the menu the line ends after the showing list.
        var mouse = UnityEngine.Object.FindObjectOfType<OnMouse>();
        if (mouse != null)
            line += $" | bombs {mouse.bomb1.text} {mouse.bomb2.text} {mouse.bomb3.text} | enemies {mouse._gamemanager.enemiesInScene}" +
                $" | camera x {mouse._gamemanager.thisCamera.position.x:0.00}";
        return line;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so x and y are world coordinates even for a
        // child.
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// A panel, button or prompt: it shows in the state line while it is showing.
    /// </summary>
    GameObject Ui(string name, GameObject parent, bool active = true)
    {
        // The object is made active or inactive before any script is added. Later components then
        // only wake if the object is active.
        var go = Make(name, parent);
        go.SetActive(active);
        ui.Add(go);
        return go;
    }

    GameObject Tap(string name, GameObject parent, Action handler)
    {
        var go = Ui(name, parent);
        // The handler runs only through Click, which first checks that the button is showing and
        // enabled.
        go.AddComponent<Button>().onClick.AddListener(handler);
        return go;
    }

    static GameObject Prefab(string name)
    {
        var go = Make(name);
        // As an asset, the object is left out of Objects, never woken and never receives frames.
        // Instantiate copies it into the scene.
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// A piece with a collider, and a body when it is given a body type.
    /// </summary>
    static GameObject Piece(string name, GameObject parent, float x, float y, RigidbodyType2D? body = null)
    {
        var go = Make(name, parent, x, y);
        go.AddComponent<CircleCollider2D>();
        if (body != null)
            go.AddComponent<Rigidbody2D>().bodyType = body.Value;
        return go;
    }

    /// <summary>
    /// Sets a script's private serialized field, as the scene file does.
    /// </summary>
    static void Serialize(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    void BuildMenu()
    {
        var sounds = Make("SoundControl").AddComponent<SoundControl>();
        // Sources are child objects named for the sounds, since SoundControl finds them by object
        // name.
        sounds.sounds = new[] { "Tap", "Music", "Win", "Throw", "KillSound", "Shatter" }
            .Select(s => Make(s, sounds.gameObject).AddComponent<AudioSource>()).ToArray();
        Make("AdMobManager").AddComponent<AdMobManager>();
        Make("Purchaser").AddComponent<Purchaser>();

        var canvas = Make("Canvas");
        var menu = mainMenu = canvas.AddComponent<MainMenu>();
        // The exit panel starts active. Showing keeps it and its two buttons out of view while the
        // menu, level selection or loading panel is active.
        exitPanel = Ui("ExitPanel", canvas);
        Tap("ExitYes", exitPanel, menu.ExitYes);
        Tap("ExitNo", exitPanel, menu.ExitNo);
        menu.MenuObj = Ui("MenuPanel", canvas);
        Tap("Play", menu.MenuObj, menu.PlayButton);
        Tap("Exit", menu.MenuObj, menu.ExitButton);

        // Level selection starts hidden until Play is tapped.
        var panel = menu.LevelSelectionObj = Ui("LevelSelectionPanel", canvas, false);
        var selection = panel.AddComponent<LevelSelection>();
        Tap("Back", panel, menu.LevelSelectBack);
        Tap("Previous", panel, selection.PreviousButton);
        Tap("Next", panel, selection.NextButton);
        selection.NoAdsButton = Tap("NoAds", panel, selection.BuyNoAds);
        selection.UnlockLevelButton = Tap("UnlockAll", panel, selection.BuyUnlockAll);
        selection.Levels = new GameObject[3];
        selection.UnlcokCheckLevel = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            int n = i + 1;
            GameObject locked = null;
            // Only Page1 starts active, so Level2 and Level3 can't be tapped until Next shows
            // their pages.
            selection.Levels[i] = Ui("Page" + n, panel, i == 0);
            // On screen the lock overlay lies over the entry and takes its taps.
            var entry = selection.UnlcokCheckLevel[i] = Tap("Level" + n, selection.Levels[i], () =>
            {
                // locked is assigned below, before any frame or tap can run this, so it is set by
                // the time the lambda is called.
                if (!locked.activeSelf)
                    selection.LevelSelect(n);
            });
            Make("Label" + n, entry);
            // The lock is a child of the entry, so it shows only while its page does.
            locked = Ui("Lock" + n, entry);
        }

        menu.LoadingObj = Ui("LoadingPanel", canvas, false);
        // The spinner stays active inside the inactive loading panel and appears as soon as the
        // panel does.
        menu.LoadingObj.AddComponent<LoadingUi>().RollingUI = Ui("Spinner", menu.LoadingObj);
    }

    void BuildLevel(int level)
    {
        var camera = Make("Main Camera");
        // Camera.main looks for this tag, and the camera must also have an enabled Camera.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;

        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.bgs = new[] { new Sprite { name = "Day" }, new Sprite { name = "Night" } };
        manager.Bg = Make("Background").AddComponent<SpriteRenderer>();
        manager.thisCamera = camera.transform;
        // Entries follow CameraPosition: Left, Center, Right. Starting at Center puts the camera
        // at x 0, which is where it was placed.
        manager.CameraPos = new[] { new Vector3(-10, 0, -10), new Vector3(0, 0, -10), new Vector3(10, 0, -10) };
        manager._camerapos = CameraPosition.Center;
        manager.LeftHolder = Make("LeftHolder");
        manager.RightHolder = Make("RightHolder");
        // This is indexed by build index. Level2 gets 2 simple bombs, 1 explosive and 1 fire.
        manager.levelBombs = stock.Select(s => new LevelBombs { SimpleBomb = s[0], Explosive = s[1], Fire = s[2] }).ToArray();
        manager.GlassShatterEffect = Prefab("GlassShatterEffect");
        manager.BloodEffect = Prefab("BloodEffect");
        manager.ExplosionEffect = Prefab("ExplosionEffect");
        manager.Brickeffects = Prefab("Brickeffects");
        // The particle system goes on after the object is made a prefab, so clones copy it with
        // the rest.
        manager.Brickeffects.AddComponent<ParticleSystem>();
        manager.burningeffect = Prefab("Fire").AddComponent<ParticleSystem>();
        manager._bomb = Prefab("Bomb");
        BuildBomb(manager._bomb);

        var canvas = Make("LevelCanvas");
        var mouse = canvas.AddComponent<OnMouse>();
        mouse._gamemanager = manager;
        var hud = mouse.HUDUI = Ui("HUD", canvas);
        var moves = Ui("MoveButtons", hud);
        // The button order matches CameraPosition, so index 0 moves the camera left.
        manager.moveButtons = new[] { Tap("MoveLeft", moves, mouse.MoveLeft), Tap("MoveCenter", moves, mouse.MoveCenter), Tap("MoveRight", moves, mouse.MoveRight) };
        var bombs = Ui("BombButtons", hud);
        mouse.buttonstohideshow = new[] { moves, bombs };
        var bombButtons = new GameObject[3];
        var counters = new Text[3];
        var marks = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // type runs 1 to 3, and each lambda keeps its own copy.
            int type = i + 1;
            bombButtons[i] = Tap("Bomb" + type, bombs, () => mouse.SelectBombs(type));
            counters[i] = Make("Count" + type, bombButtons[i]).AddComponent<Text>();
            marks[i] = Ui("Select" + type, bombButtons[i]);
        }
        (mouse.Bomb1, mouse.Bomb2, mouse.Bomb3) = (bombButtons[0], bombButtons[1], bombButtons[2]);
        (mouse.bomb1, mouse.bomb2, mouse.bomb3) = (counters[0], counters[1], counters[2]);
        (mouse.Select1, mouse.Select2, mouse.Select3) = (marks[0], marks[1], marks[2]);
        mouse.LaunchButton = new[] { Tap("LaunchLeft", hud, mouse.LeftLaunchButton), Tap("LaunchRight", hud, mouse.RightLaunchButton) };
        mouse.HangButton = new[] { Tap("Hang", hud, mouse.HangBomb) };
        mouse.ReleaseButton = new[] { Tap("Release", hud, mouse.ShootBomb) };
        Tap("Pause", hud, mouse.PauseGame);
        mouse.PressButton1 = Ui("PressButton1", hud);
        mouse.PressButton2 = Ui("PressButton2", hud);
        mouse.PressLeft1 = Ui("PressLeft1", hud);
        mouse.PressRight1 = Ui("PressRight1", hud);
        mouse.PressLeft2 = Ui("PressLeft2", hud);
        mouse.PressRight2 = Ui("PressRight2", hud);
        mouse.PressLeft3 = Ui("PressLeft3", hud);
        mouse.PressRight3 = Ui("PressRight3", hud);
        mouse.Waiting = Ui("Waiting", canvas);
        mouse.PauseUI = Ui("PauseUI", canvas);
        Tap("Resume", mouse.PauseUI, mouse.ResumeGame);
        mouse.WinPannel = Ui("WinPanel", canvas);
        Tap("NextLevel", mouse.WinPannel, mouse.NextLevel);
        mouse.LoosePannel = Ui("LosePanel", canvas);
        // Each panel gets its own Restart and Home under the same names. Click decides by which
        // panel is showing.
        foreach (var panel in new[] { mouse.PauseUI, mouse.WinPannel, mouse.LoosePannel })
        {
            Tap("Restart", panel, mouse.Restart);
            Tap("Home", panel, mouse.Home);
        }

        // Stickman n stands at x = 2n with its head one unit above its body. In level 3 they stand
        // at x 2, 4 and 6.
        for (int n = 1; n <= stickmen[level]; n++)
        {
            var stickman = Make("Zombie" + n, null, 2 * n, -3);
            stickman.tag = "Zombie";
            stickman.AddComponent<Enemy>();
            Piece("Stickman" + n + "Head", stickman, 2 * n, -2, RigidbodyType2D.Kinematic);
            Piece("Stickman" + n + "Body", stickman, 2 * n, -3, RigidbodyType2D.Kinematic);
        }
        Piece("Glass", null, -2, -3, RigidbodyType2D.Dynamic).AddComponent<GlassScript>();
        // Halving the x scale makes the wood block half as wide.
        Piece("Wood", null, -4, -3).transform.localScale = new Vector3(0.5f, 1, 1);
        Piece("Wall", null, 8, -3);
        Piece("Border", null, 0, -6).AddComponent<BorderScript>();
        Piece("Crate", null, 0, 2, RigidbodyType2D.Dynamic).AddComponent<Destroyer>();
        // The blade at (4, 0) sits above the stickman at x 4 in every level.
        Piece("Blade", null, 4, 0, RigidbodyType2D.Kinematic).AddComponent<StickmanKiller>();
    }

    /// <summary>
    /// The bomb prefab: one object holding all three bomb behaviours, of which Bomb keeps one.
    /// </summary>
    static void BuildBomb(GameObject bomb)
    {
        // A Kinematic body is skipped by Frame's movement, so the bomb stays put until a script
        // changes its body type.
        bomb.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // Collide takes the first enabled solid collider, which is the hull, because the other two
        // are triggers.
        var hull = bomb.AddComponent<CircleCollider2D>();
        var blast = bomb.AddComponent<CircleCollider2D>();
        var ignition = bomb.AddComponent<CircleCollider2D>();
        blast.isTrigger = ignition.isTrigger = true;
        bomb.AddComponent<DistanceJoint2D>();
        bomb.AddComponent<LineRenderer>();
        // Bomb's Start enables only the behaviour of its bombType.
        bomb.AddComponent<Bomb>();
        bomb.AddComponent<MetalBomb>();
        var explosive = bomb.AddComponent<ExplosiveBomb>();
        explosive.ExplosionRadiusCollider = blast;
        explosive.pointEffector = bomb.AddComponent<PointEffector2D>();
        var fire = bomb.AddComponent<FireBomb>();
        // FireBomb's fields are private, so reflection sets them here. Instantiate remaps them so
        // each clone points at its own colliders.
        Serialize(fire, "collisionCollider", hull);
        Serialize(fire, "triggerCollider", ignition);
        // The path line sits on a child object, apart from the rope LineRenderer that Bomb draws
        // on the bomb itself.
        bomb.AddComponent<LaunchArk>().linrend = Make("Path", bomb).AddComponent<LineRenderer>();
    }
}
