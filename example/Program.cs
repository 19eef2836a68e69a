// The start: the host's part. It builds the menu scene (0) and the game scene (1) in code, as the
// engine would load them, and drives frames from commands typed one a line.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Every trash prefab is put on this layer. The gun's triggerMask is 1 &lt;&lt; 8, and the stub
    /// Raycast skips colliders whose layer bit is not in the mask, so the ray only hits trash.
    /// </summary>
    const int TrashLayer = 8;
    const string Commands = "commands: start, quit, resume, menu, esc, move X Y, aim X Y, fire1 on|off, fire2 on|off, wait SECONDS";

    /// <summary>
    /// The quit flag is tested before each read, so no line after "quit" is read. The end of input
    /// also ends the loop.
    /// </summary>
    public static void Main() {
        Boot();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) Run(line);
    }

    // A clean start: the engine's state and the managers' instances, then scene 0 and its first frame.
    public static void Boot() {
        // Makes float.Parse accept "0.5" and the status print decimal points on every machine
        // locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // All five instances are cleared because Engine.Reset drops every object, and the tests
        // call Boot once per test; the new world must not find the previous world's managers.
        AudioManager.Instance = null;
        sceneManager.Instance = null;
        gameManager.Instance = null;
        uiManager.Instance = null;
        constantObjects.Instance = null;
        // The callback runs inside Engine.Frame when a load is pending. Index 0 builds the menu
        // objects, and any other index builds the round.
        Engine.Reset(scene => { if (scene == 0) Menu(); else Game(); });
        // LoadScene only records the index. The Frame call then performs the load and runs the
        // first Start and Update calls.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    // One command: what the player does in a frame (or wait's frames), then the status line.
    public static void Run(string line) {
        // Repeated spaces are ignored. An empty line gives an empty array, so FirstOrDefault
        // yields null and falls to the default case.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try {
            switch (a.FirstOrDefault()) {
                case "start": uiManager.Instance.StartGame(); break;
                // Quit runs no frame and prints no status.
                case "quit": uiManager.Instance.Quit(); return;
                case "resume": uiManager.Instance.Resume(); break;
                case "menu": uiManager.Instance.LoadMainMenu(); break;
                // Engine.Frame clears keysDown at its end, so the press is seen only by the one
                // frame this command runs.
                case "esc": Input.keysDown.Add(KeyCode.Escape); break;
                case "move":
                    // Axis values persist across commands until the next move, so "move 0 0" is
                    // needed to stop.
                    Input.axes["Horizontal"] = float.Parse(a[1]);
                    Input.axes["Vertical"] = float.Parse(a[2]);
                    break;
                // The stub camera's ScreenToWorldPoint returns its input, so these numbers act as
                // world coordinates.
                case "aim": Input.mousePosition = new Vector3(float.Parse(a[1]), float.Parse(a[2])); break;
                case "fire1":
                case "fire2":
                    // The button name is "F" plus the command without its first letter, so "fire2"
                    // gives "Fire2".
                    if (a[1] == "on") Input.buttons.Add("F" + a[0].Substring(1));
                    else Input.buttons.Remove("F" + a[0].Substring(1));
                    break;
                case "wait":
                    // The frame count is seconds / 0.02, rounded. The loop runs one frame less,
                    // because the frame after the switch runs the last one. So "wait 1" gives 49 +
                    // 1 = 50 frames, and "wait 0.02" or "wait 0" gives just that final frame,
                    // whatever the timeScale.
                    for (int i = (int)Math.Round(float.Parse(a[1]) / 0.02f); i > 1; i--) Engine.Frame();
                    break;
                default: Console.WriteLine(Commands); return;
            }
        } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
            Console.WriteLine(Commands);
            return;
        }
        Engine.Frame();
        Status();
    }

    static void Status() {
        var ui = uiManager.Instance;
        string Shown(GameObject o) => o.activeSelf ? "on" : "off";
        var s = $"scene {SceneManager.GetActiveScene().buildIndex} | menu {Shown(ui.mainMenu)} hud {Shown(ui.hud)} pause {Shown(ui.PauseScreen)}"
            + $" | {ui.trashCount.text} | {ui.timer.text} | light {gameManager.Instance._light.intensity:F2} | timeScale {Time.timeScale}";
        var player = Engine.Live<player_movement>().FirstOrDefault();
        var gun = Engine.Live<gravityGun>().FirstOrDefault();
        if (player != null) {
            // Names the last drawn ray's colour by its position in the list: Color.green is index
            // 2, so "green".
            var colour = "white blue green red".Split()[Array.IndexOf(new[] { Color.white, Color.blue, Color.green, Color.red }, Gizmos.drawn)];
            s += $" | player {(Vector2)player.transform.position} facing {(Vector2)player.transform.up}"
                + $" | gun {gun.transform.rotation.eulerAngles.z:F0} ray {colour} holds {(gun.held == null ? "nothing" : gun.held.name)}";
        }
        Console.WriteLine(s + " | trash: " + string.Join(", ", Engine.Live<trash>().Select(t => t.gameObject.name + " " + (Vector2)t.transform.position)));
    }

    /// <summary>
    /// SetParent with false keeps the local position. That position is then set relative to the
    /// parent, or to the world when parent is null.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0) {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static void Circle(GameObject go, float radius, bool isTrigger) {
        var c = go.AddComponent<Collider2D>();
        c.radius = radius;
        c.isTrigger = isTrigger;
    }

    static void Menu() {
        // Built inactive so that the sounds are set before its Awake, as the inspector would.
        var audio = Make("AudioManager");
        audio.SetActive(false);
        // "tvn" gets two clips, tvn1 and tvn2. Only "theme" loops, and it plays at half volume.
        audio.AddComponent<AudioManager>().sounds = "theme tvn death piew tn break vn tick".Split().Select(n => new Sound {
            name = n, loop = n == "theme", volume = n == "theme" ? 0.5f : 1f, pitch = 1,
            clips = (n == "tvn" ? "tvn1 tvn2" : n).Split().Select(c => new AudioClip(c)).ToArray()
        }).ToArray();
        audio.SetActive(true);

        var constant = Make("constant objects");
        var camera = Make("Main Camera", constant);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var light = Make("light", constant).AddComponent<Light2D>();
        var ui = Make("UI", constant);
        // A trigger of radius 2 at (0, -8). A trash circle of radius 0.5 starts touching it within
        // 2.5 of that point.
        var bin = Make("collector", constant, 0, -8);
        Circle(bin, 2, true);
        var battery = bin.AddComponent<collector>();
        constant.AddComponent<constantObjects>();

        Make("sceneManager").AddComponent<sceneManager>();
        var game = Make("gameManager").AddComponent<gameManager>();
        game._light = light;
        game.battery = battery;
        var hud = Make("HUD", ui);
        var menu = Make("uiManager").AddComponent<uiManager>();
        menu.mainMenu = Make("main menu", ui);
        menu.hud = hud;
        menu.PauseScreen = Make("pause screen", ui);
        menu.trashCount = Make("trash count", hud).AddComponent<TMP_Text>();
        menu.timer = Make("timer", hud).AddComponent<TMP_Text>();
    }

    static void Game() {
        var player = Make("player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        Circle(player, 0.5f, false);
        var movement = player.AddComponent<player_movement>();
        movement.speed = 250;
        movement.offsetAngle = 180;

        var gun = Make("gun", player);
        Circle(gun, 1, true);
        gun.AddComponent<rotator>();
        var gravity = gun.AddComponent<gravityGun>();
        gravity.maxDistance = 15;
        gravity.triggerMask = 1 << TrashLayer;
        gravity.attractSpeed = 100;
        gravity.pushForce = 1000;
        // The muzzle is one unit along the gun's local x axis, so its world position turns with
        // the gun.
        gravity.muzzle = Make("muzzle", gun, 1).transform;

        // The four prefabs, "trash 1" to "trash 4", are never live. Only their clones, named like
        // "trash 1(Clone)", get messages and physics.
        Make("trash spawner").AddComponent<trashSpawner>().trash = Enumerable.Range(1, 4).Select(i => {
            var piece = Engine.Prefab("trash " + i);
            piece.tag = "Trash";
            piece.layer = TrashLayer;
            piece.AddComponent<trash>();
            piece.AddComponent<Rigidbody2D>();
            Circle(piece, 0.5f, false);
            return piece;
        }).ToArray();
    }
}
