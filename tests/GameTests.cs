/*
 * Checks the game by feeding commands to Program.Run and matching the printed status lines, sound
 * lines and warnings, sometimes reading engine or manager fields directly. The constructor sends
 * Console output to a buffer that Play reads and empties after each batch, so every assertion sees
 * only what its own commands printed. Tests that need situations the commands cannot reach set
 * manager fields, spawn pieces through Piece or build objects by hand. Parallel runs are turned
 * off because the engine, input, time scale and manager instances are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean world and plays through example/Program.cs as a user would.
public class GameTests
{
    StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts in Boot's menu scene. The
    /// boot's own output is discarded.
    /// </summary>
    public GameTests() {
        Console.SetOut(output);
        Program.Boot();
        output.GetStringBuilder().Clear();
    }

    // What was printed since the last call, with the commands' output.
    string Play(params string[] commands) {
        foreach (var c in commands) Program.Run(c);
        var s = output.ToString();
        output.GetStringBuilder().Clear();
        return s;
    }

    /// <summary>
    /// Counts occurrences by splitting: "play tick x play tick" splits into three parts, giving 2.
    /// </summary>
    static int Count(string s, string part) => s.Split(part).Length - 1;

    // A piece from the round's spawner, put at a point.
    static GameObject Piece(float x, float y) {
        // The clone is the last trash found because GameObject's constructor appends to
        // Engine.live. Moving it here places it before the next frame's physics.
        Engine.Live<trashSpawner>()[0].spawn();
        var piece = Engine.Live<trash>().Last().gameObject;
        piece.transform.position = new Vector3(x, y);
        return piece;
    }

    [Fact]
    public void StartLoadsTheRoundWithHudAndEnergy() {
        gameManager.Instance.timeRemaining = 20;
        Assert.Contains("scene 1 | menu off hud on pause off | trash collected : 0 | energy remaining : 20", Play("start"));
    }

    [Fact]
    public void EnergyCountsDownTicksAndDies() {
        var game = gameManager.Instance;
        game.timeRemaining = 6;
        var s = Play("start", "wait 1");
        Assert.Contains("energy remaining : 5", s);
        // The light's intensity follows the remaining time divided by ten.
        Assert.Equal(game.time / 10, game._light.intensity, 0.01);
        Assert.Equal(1, Count(s, "play tick"));
        // Frames of varying length: the countdown keeps to the time that has passed.
        var left = game.time;
        // Even i runs a frame at timeScale 1 and odd i at 0.5. So 11 frames of 0.02 and 10 of 0.01
        // take 0.32 s off, and the last frame leaves timeScale at 1.
        for (int i = 0; i < 21; i++) { Time.timeScale = 1 - i % 2 * 0.5f; Play("wait 0.02"); }
        Assert.Equal(left - 0.32, game.time, 0.001);
        s = Play("wait 5.5");
        // The time runs out within these 5.5 s after five more ticks. The run ends in the menu
        // with the counter and energy shown as at the start.
        Assert.Equal(5, Count(s, "play tick"));
        Assert.Matches("(?s)play death.*play theme.*scene 0 \\| menu on hud off pause off \\| trash collected : 0 \\| energy remaining : 6", s);
    }

    [Fact]
    public void VehicleDrivesFacesTheInputAndBrakesOnce() {
        var s = Play("start", "move 1 0", "wait 1");
        // Expects 9 to 11 engine sounds in the 50 frames of one second of driving.
        Assert.InRange(Count(s, "play vn"), 9, 11);
        Assert.Matches("player \\(4\\.\\d\\d, 0\\.00\\) facing \\(1\\.00, -?0\\.00\\)", s);
        s = Play("move 0 0", "wait 1");
        Assert.Equal(1, Count(s, "play break"));
        Assert.DoesNotContain("play vn", s);
    }

    [Fact]
    public void GunTurnsToTheMouse() {
        // With the gun at the origin, a mouse at (0, 10) is straight up, so Atan2 gives 90
        // degrees. White means neither button is held.
        Assert.Contains("gun 90 ray white", Play("start", "aim 0 10"));
    }

    [Fact]
    public void GravityGunPullsHoldsAndLaunches() {
        Play("start");
        var piece = Piece(6, 0);
        var s = Play("aim 10 0", "fire1 on", "wait 2");
        Assert.Contains("ray green holds trash", s);
        Assert.Equal(1, Count(s, "play tn"));
        // The held piece sits at the muzzle, one unit along +x from the origin while the gun aims
        // that way.
        Assert.Equal(new Vector3(1, 0), piece.transform.position);
        s = Play("fire1 off", "aim 10 10", "fire2 on");
        Assert.Contains("play piew", s);
        // Aiming at (10, 10) turns the gun to 45 degrees, so the launch velocity has equal x and y
        // parts.
        Assert.Contains("gun 45 ray red holds nothing", s);
        var launched = piece.GetComponent<Rigidbody2D>().velocity;
        Assert.True(launched.x > 0 && Math.Abs(launched.x - launched.y) < 0.001);
    }

    [Fact]
    public void GravityGun_NothingOnTheRayAndPiecesWithoutTheTrashTag() {
        Play("start");
        var piece = Piece(6, 0);
        // Aiming up misses the piece at (6, 0), so the ray is blue and the piece stays put.
        Assert.Contains("ray blue holds nothing", Play("aim 0 10", "fire1 on", "wait 1"));
        Assert.Equal(new Vector3(6, 0), piece.transform.position);
        piece.tag = "Untagged";
        // The untagged piece is still on the trash layer, so the ray hits it (green) but does not
        // take hold of it.
        Assert.Contains("ray green holds nothing", Play("aim 10 0", "wait 2"));
        piece.transform.position = new Vector3(0, -8);
        // Dropped into the collector, an untagged piece is neither counted nor removed.
        Assert.Contains("trash collected : 0", Play("fire1 off", "wait 0.1"));
        Assert.Single(Engine.Live<trash>());
    }

    [Fact]
    public void TrashSpawnsEveryGapInTheAreaUnderTheSpawner() {
        // Nothing spawns in the first 4.9 s. By 10.1 s there are two pieces under the spawner
        // inside the checked area.
        Play("start", "wait 4.9");
        Assert.Empty(Engine.Live<trash>());
        Play("wait 5.2");
        var spawner = Engine.Live<trashSpawner>()[0];
        Assert.Equal(2, Engine.Live<trash>().Count(t => t.transform.parent == spawner.transform
            && t.transform.position.x >= -10 && t.transform.position.x < 86 && t.transform.position.y >= -39 && t.transform.position.y < 20));
        spawner.trash = spawner.trash.Take(1).ToArray();
        var first = Engine.Live<trash>().Count(t => t.gameObject.name == "trash 1(Clone)");
        // With one prefab left, each spawn call adds exactly one clone of trash 1.
        for (int i = 0; i < 10; i++) spawner.spawn();
        Assert.Equal(first + 10, Engine.Live<trash>().Count(t => t.gameObject.name == "trash 1(Clone)"));
    }

    [Fact]
    public void DeliveredTrashCountsOnceAndAddsEnergy() {
        Play("start");
        var before = gameManager.Instance.time;
        Piece(0, -8);
        var s = Play("wait 0.02");
        Assert.Equal(1, Count(s, "play tvn"));
        Assert.Contains("trash collected : 1 | energy remaining : 20", s);
        // Delivery adds 5 to the time, less the 0.02 s of the frame that also ran, which the
        // display shows as 20.
        Assert.Equal(before + 5 - 0.02f, gameManager.Instance.time, 0.001);
        Assert.Empty(Engine.Live<trash>());
        // The piece is gone after delivery, so it is not counted a second time.
        Assert.DoesNotContain("tvn", Play("wait 1"));
    }

    [Fact]
    public void EscapePausesAndResumesInARoundOnly() {
        // Escape in the menu scene changes nothing.
        Assert.Contains("scene 0 | menu on hud off pause off", Play("esc"));
        Assert.Matches("game paused\n.*pause on .* timeScale 0", Play("start", "wait 1", "esc"));
        var frozen = gameManager.Instance.time;
        Play("wait 2");
        // With timeScale 0 the stub clock stops, so the remaining time holds still while paused.
        Assert.Equal(frozen, gameManager.Instance.time);
        Assert.Contains("pause off", Play("esc"));
        Assert.Contains("pause on", Play("esc"));
        Assert.Matches("pause off .* energy remaining : 14 .* timeScale 1", Play("resume"));
        Assert.Contains("pause on", Play("esc"));
        Assert.Matches("scene 0 \\| menu on hud off pause off .* timeScale 1", Play("menu"));
    }

    [Fact]
    public void QuitEndsTheProgram() {
        // The "start" after "quit" is never read: only one status line shows scene 1, and the
        // output ends with the quit message.
        Console.SetIn(new StringReader("start\nquit\nstart\n"));
        Program.Main();
        var s = output.ToString();
        Assert.EndsWith("quit game\n", s);
        Assert.Equal(1, Count(s, "scene 1"));
    }

    [Fact]
    public void FirstManagersOutliveSceneLoads() {
        var first = new object[] { AudioManager.Instance, gameManager.Instance, uiManager.Instance, sceneManager.Instance, constantObjects.Instance };
        var s = Play("start", "menu", "wait 1");
        // The managers from the first boot are still the ones set after a round and a return to
        // the menu, with one of each live.
        Assert.Equal(first, new object[] { AudioManager.Instance, gameManager.Instance, uiManager.Instance, sceneManager.Instance, constantObjects.Instance });
        Assert.Single(Engine.Live<AudioManager>());
        Assert.Single(Engine.Live<uiManager>());
        Assert.Single(Engine.Live<collector>());
        Assert.Equal(1, Count(s, "play theme"));
        Assert.Equal(1, Count(s, "game resumed"));
    }

    [Fact]
    public void SoundsByName() {
        var audio = AudioManager.Instance;
        audio.Play("tvn");
        audio.Play_d("death", 2);
        audio.Mute("theme");
        Assert.Equal(0, audio.sounds[0].source.volume);
        audio.Unmute("theme");
        Assert.Equal(0.5f, audio.sounds[0].source.volume);
        audio.Pause("theme");
        audio.Unpause("theme");
        Assert.Matches("^play tvn[12] \\(volume 1, pitch 1\\)\nplay death \\(volume 1, pitch 1\\) in 2 s\npause theme\nunpause theme\n$", Play());
        foreach (var call in new Action<string>[] { audio.Play, n => audio.Play_d(n, 1), audio.Mute, audio.Unmute, audio.Pause, audio.Unpause })
            call("nope");
        // Each of the six calls with an unknown name prints one warning.
        Assert.Equal(6, Count(Play(), "warning: Sound: nopenot found!"));
    }

    [Fact]
    public void CarIsPushedAlongItsUpAxisAndTurns() {
        Play("wait 0.02");
        var car = new GameObject("car");
        var body = car.AddComponent<Rigidbody2D>();
        var controller = car.AddComponent<carController>();
        controller.turnFac = 2;
        // Input (1, 1) with turnFac 2 gives a velocity of 0.6 along up in one frame and turns 2
        // degrees clockwise, so 0 becomes 358. Ten more frames take it to 338, and once turned the
        // push gains an x part.
        controller.SetInputVector(new Vector2(1, 1));
        Play("wait 0.02");
        Assert.Equal(0, body.velocity.x);
        Assert.Equal(0.6, body.velocity.y, 0.0001);
        Assert.Equal(358, body.rotation, 0.001);
        Play("wait 0.2");
        Assert.Equal(338, body.rotation, 0.001);
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void ResetGameBringsBackTheMenuStateAndStopsTheTimer() {
        Play("start", "wait 1");
        gameManager.Instance.battery.collectedTrash = 3;
        gameManager.Instance.ResetGame();
        var s = Play("wait 2");
        Assert.StartsWith("play theme", s);
        Assert.Contains("scene 0", s);
        // ResetGame returns to the menu with the time back at 15 and the delivered count cleared.
        Assert.Equal(15, gameManager.Instance.time);
        Assert.Equal(0, gameManager.Instance.battery.collectedTrash);
    }
}
