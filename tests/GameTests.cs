/*
 * Checks the GamePlay scene built by Scenes by feeding Program.Run the same input lines the host
 * reads, then reading positions, inventories, scores, canvas texts, sound counts and bear states.
 * Engine objects, Time and Input axes are static, so tests run one at a time, and the constructor
 * resets the clock, timeScale and quit flag and reloads the scene before each test. Helpers look
 * objects up by name on every call, because a scene load builds new ones. Every frame advances the
 * clock by 0.02 s, and the timing numbers below are traced from that.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the GamePlay scene that the example builds, with the clock at 0, and drives it
/// with the example's own input lines.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Scenes.Register();
        Time.time = 0;
        Time.timeScale = 1;
        Application.quitting = false;
        Engine.Load("GamePlay");
        // Axes persist between tests, so all four are zeroed here. This frame also runs every
        // Start and records which boxes already overlap, such as the mace on both halves, so later
        // frames report only new entries and exits.
        Program.Run("1 BlueHorizontal=0 BlueVertical=0 RedHorizontal=0 RedVertical=0");
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static PlayerMovement Blue => Find("Blue Player").GetComponent<PlayerMovement>();
    static PlayerMovement Red => Find("Red Player").GetComponent<PlayerMovement>();
    static Bear TheBear => Find("Bear").GetComponent<Bear>();
    static string Text(string name) => Find("/Canvas/" + name).GetComponent<TMP_Text>().text;

    /// <summary>Blue walks from (-5, 0) onto Trash 2 at (-3, -2), Red with it from (5, 0) onto Trash 4 at (3, -2).</summary>
    static void PickUp(bool withRed)
    {
        // At six units a second, 17 frames of 0.02 s move 2.04 units: Blue goes from (-5, 0) to
        // (-2.96, 0) and then to (-2.96, -2.04), over Trash 2, and Red mirrors this onto Trash 4.
        Program.Run("17 BlueHorizontal=1" + (withRed ? " RedHorizontal=-1" : ""));
        Program.Run("17 BlueHorizontal=0 BlueVertical=-1" + (withRed ? " RedHorizontal=0 RedVertical=-1" : ""));
        Program.Run("1 LeftControl RightControl BlueVertical=0 RedVertical=0");
    }

    static void BlueThrowsRight()
    {
        Program.Run("1 BlueHorizontal=1");
        Program.Run("1 LeftShift BlueHorizontal=0");
    }

    /// <summary>Runs frames while the bear stays in the given stun, then checks that it warns again; returns how long it lasted.</summary>
    static float Stun(Bear.bearState state)
    {
        Assert.Equal(state, TheBear.currentBearState);
        float start = Time.time;
        // 300 frames are 6 s, more than any stun length asserted here, so a stun that never ends
        // fails the preCharge check instead of looping forever.
        for (int frame = 0; frame < 300 && TheBear.currentBearState == state; frame++)
        {
            Program.Run("1");
        }
        Assert.Equal(Bear.bearState.preCharge, TheBear.currentBearState);
        return Time.time - start;
    }

    [Fact]
    public void StartFromTheMenuShowsScoresCountsAndTime()
    {
        // The click queues GamePlay, which loads at the end of that frame, and the next frame runs
        // Start. Each count is 3 because each half holds two trash items and the mace at x 0 is
        // counted by both halves.
        Engine.Load("MainMenu");
        Program.Run("click onClick_PlayAgain");
        Program.Run("1");
        string screen = Program.Screen();
        foreach (string line in new[] { "BlueScore: Score: 0", "RedScore: Score: 0", "BlueCounter: Trash: 3", "RedCounter: Trash: 3", "TimeText: Time: 50.00" })
        {
            Assert.Contains(line, screen);
        }
        Program.Run("1");
        Assert.Equal("Time: 49.98", Text("TimeText"));
    }

    [Fact]
    public void PlayersMoveSixUnitsASecondAndShowTheirDirection()
    {
        // 25 frames are 0.5 s, so Blue moves from x -5 to -2 and Red from y 0 to -3.
        Program.Run("25 BlueHorizontal=1 RedVertical=-1");
        Assert.Equal(-2f, Find("Blue Player").transform.position.x, 2);
        Assert.Equal(-3f, Find("Red Player").transform.position.y, 2);
        Assert.Equal("right", Find("Blue Player").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("front", Find("Red Player").GetComponent<SpriteRenderer>().sprite.name);
        Program.Run("1 BlueVertical=1 RedHorizontal=-1 RedVertical=0");
        Assert.Equal("back", Find("Blue Player").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("left", Find("Red Player").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PickUpOnlyWhileTouchingAndNeverTwice()
    {
        Program.Run("1 LeftControl");
        Assert.Empty(Blue.inventory);
        PickUp(withRed: true);
        // The first LeftControl touched nothing and took nothing; this press while holding adds no
        // second item.
        Program.Run("1 LeftControl");
        Assert.Equal(new[] { Find("Trash 2") }, Blue.inventory);
        Assert.Equal(new[] { Find("Trash 4") }, Red.inventory);
        Assert.Equal(Blue.face.transform.position, Find("Trash 2").transform.position);
    }

    [Fact]
    public void ThrowAcrossBouncesRestsOnRedSidePaysTenAndMovesTheCounts()
    {
        PickUp(withRed: false);
        BlueThrowsRight();
        Assert.Empty(Blue.inventory);
        // 150 frames are 3 s. The 9.75 bound is the Right Wall's inner edge at x 10 less half the
        // 0.5-wide item, and the move takes Blue's count from 3 to 2 and Red's from 3 to 4.
        Program.Run("150");
        Assert.InRange(Find("Trash 2").transform.position.x, 5f, 9.75f);
        Assert.Equal(10, Blue.score);
        Assert.Equal("Trash: 2", Text("BlueCounter"));
        Assert.Equal("Trash: 4", Text("RedCounter"));
    }

    [Fact]
    public void DiagonalThrowGoesUpKeepsAThirdAtTheWallAndPaysNothingOnItsOwnSide()
    {
        PickUp(withRed: false);
        Program.Run("1 BlueHorizontal=1 BlueVertical=1");
        Program.Run("1 LeftShift BlueHorizontal=0 BlueVertical=0");
        Program.Run("150");
        Vector3 rest = Find("Trash 2").transform.position;
        Assert.Equal(-2.84f, rest.x, 2);
        Assert.InRange(rest.y, 2f, 4f);
        Assert.Equal(0, Blue.score);
    }

    [Fact]
    public void ThrownItemReachingAPlayerIsCaughtAndPaysFiftyToTheOther()
    {
        PickUp(withRed: true);
        BlueThrowsRight();
        Program.Run("30");
        // After 0.6 s, Trash 2 has reached Red and lands behind the Trash 4 that Red already held.
        Assert.Equal(new[] { Find("Trash 4"), Find("Trash 2") }, Red.inventory);
        Assert.Equal(50, Blue.score);
        Assert.Equal(0, Red.score);
    }

    [Fact]
    public void BearMaceIsThrownLikeTrashAndNeverStunsTheBear()
    {
        // 42 frames move Blue 5.04 units to x 0.04, and 25 frames move it 3 up to y 3, onto the
        // mace at (0, 3).
        Program.Run("42 BlueHorizontal=1");
        Program.Run("25 BlueHorizontal=0 BlueVertical=1");
        Program.Run("1 LeftControl BlueVertical=0");
        Assert.Equal(new[] { Find("Bear Mace") }, Blue.inventory);
        Find("Bear").transform.position = new Vector3(-4, 2.5f, 0);
        Program.Run("1 BlueHorizontal=-1");
        Program.Run("1 LeftShift BlueHorizontal=0");
        Assert.Empty(Blue.inventory);
        Program.Run("20");
        Assert.True(Find("Bear Mace").GetComponent<BearMace>().beingThrown);
        Assert.True(Find("Bear Mace").transform.position.x < -4);
        Assert.NotEqual(Bear.bearState.hitWithTrash, TheBear.currentBearState);
    }

    [Fact]
    public void UnequalCountsWarnThenChargeAtThePlayerWithMoreTrash()
    {
        // The counts are 3 and 3, so the bear waits; moving Trash 1 from (-7, 2) to (8, -3) makes
        // them 2 and 4, so the bear turns on Red.
        Program.Run("10");
        Assert.Equal(Bear.bearState.waiting, TheBear.currentBearState);
        Find("Trash 1").transform.position = new Vector3(8, -3, 0);
        Program.Run("26");
        Assert.Equal(Bear.bearState.preCharge, TheBear.currentBearState);
        Assert.InRange(Find("Bear").GetComponent<SpriteRenderer>().color.g, 0.45f, 0.55f);
        Assert.Equal(1, Find("Bear").transform.localScale.x);
        // The target is taken only while Time.time mod 2 is at most 0.4.
        Find("Red Player").transform.position = new Vector3(5, 3, 0);
        // The clock runs from 0.74 to 1.32 s over these frames, never within 0.4 past a multiple
        // of 2, so the target stays at Red's old (5, 0).
        Program.Run("30");
        Assert.Equal(new Vector2(5, 0), TheBear.targetPos);
        Assert.Equal(Bear.bearState.charge, TheBear.currentBearState);
        Assert.Equal(new Color(1, 1, 1, 1), Find("Bear").GetComponent<SpriteRenderer>().color);
        Assert.Equal(1, TheBear.bearChargeSound.timesPlayed);
        // These frames cover 1.34 to 2.72 s, which includes 2.00 to 2.40, so the target moves to
        // Red's new place.
        Program.Run("70");
        Assert.Equal(new Vector2(5, 3), TheBear.targetPos);
        Assert.True(Find("Bear").transform.position.x > 0.5f);
    }

    [Fact]
    public void WallStunsTheBearTwoToFiveSecondsThenItWarnsFromWhite()
    {
        // The bear's box at x 10 overlaps the Right Wall box, which spans x 10 to 11.
        Find("Bear").transform.position = new Vector3(10, -4, 0);
        Program.Run("1");
        Assert.InRange(Stun(Bear.bearState.hitWall), 2f, 5.1f);
        Assert.True(TheBear.redColor > 0.95f);
    }

    [Fact]
    public void RestingTrashOrLeftMaceMakesTheBearSniffOnceForAWhile()
    {
        Find("Trash 4").transform.position = new Vector3(0, -4, 0);
        Program.Run("1");
        Assert.InRange(Stun(Bear.bearState.sniffTrash), 0.5f, 1.55f);
        Assert.InRange(TheBear.bearSniffSound.timesPlayed, 1, 2);
        // Taking Trash 4 off and putting it straight back gives no second sniff.
        Find("Trash 4").transform.position = new Vector3(3, -2, 0);
        Program.Run("1");
        Find("Trash 4").transform.position = new Vector3(0, -4, 0);
        Program.Run("1");
        Assert.Equal(Bear.bearState.preCharge, TheBear.currentBearState);

        // A mace lying on the bear changes nothing; the sniff comes once it is moved off again.
        Find("Bear Mace").transform.position = Find("Bear").transform.position;
        Program.Run("1");
        Assert.Equal(Bear.bearState.preCharge, TheBear.currentBearState);
        Find("Bear Mace").transform.position = new Vector3(0, 3, 0);
        Program.Run("1");
        Assert.Equal(Bear.bearState.sniffTrash, TheBear.currentBearState);
    }

    [Fact]
    public void ThrownTrashTurnsTheBearOverOneToFiveSeconds()
    {
        PickUp(withRed: false);
        // Blue's face holds Trash 2 at y -2.54, so a throw to the right crosses the bear's box,
        // which spans y -3 to -2.
        Find("Bear").transform.position = new Vector3(0, -2.5f, 0);
        BlueThrowsRight();
        Program.Run("20");
        Assert.Equal(-1, Find("Bear").transform.localScale.y);
        Assert.InRange(Stun(Bear.bearState.hitWithTrash), 0.6f, 5.1f);
        Assert.Equal(1, Find("Bear").transform.localScale.y);
    }

    [Fact]
    public void TouchingTheBearTintsRedAndCostsFiveButNeverBelowZero()
    {
        Blue.score = 7;
        Find("Bear").transform.position = new Vector3(-5, 0, 0);
        Program.Run("1");
        // 7 less 5 leaves 2; a second touch at 2 still leaves 2, so no cost is taken when fewer
        // than five points remain.
        Assert.Equal(2, Blue.score);
        Assert.Equal(new Color(1, 0, 0, 1), Find("Blue Player").GetComponent<SpriteRenderer>().color);
        Find("Bear").transform.position = new Vector3(0, -4, 0);
        Program.Run("1");
        Assert.Equal(new Color(1, 1, 1, 1), Find("Blue Player").GetComponent<SpriteRenderer>().color);
        Find("Bear").transform.position = new Vector3(-5, 0, 0);
        Program.Run("1");
        Assert.Equal(2, Blue.score);
    }

    [Fact]
    public void RoundEndsAtZeroWithTheWinnerStopsTimeAndSpaceRestarts()
    {
        // 2500 frames of 0.02 s use up the 50 s, and with both scores at 0 Red is named. At
        // timeScale 0, physics is skipped, so Blue stays put, yet Update still runs, so the text
        // follows a score set later.
        Program.Run("2500");
        Assert.Equal("Red Team Wins\nPress [SPACE] to Restart", Text("TimeText"));
        Assert.Equal(0, Time.timeScale);
        Program.Run("10 BlueHorizontal=1");
        Assert.Equal(-5f, Find("Blue Player").transform.position.x);
        Blue.score = 10;
        Program.Run("1");
        Assert.Equal("Blue Team Wins\nPress [SPACE] to Restart", Text("TimeText"));
        Program.Run("1 Space BlueHorizontal=0");
        Program.Run("1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Time: 50.00", Text("TimeText"));
        Assert.Equal(0, Blue.score);
    }

    [Fact]
    public void SpaceLogsEachInventoryAndBackspaceLoadsTheMenu()
    {
        PickUp(withRed: true);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Debug.Log writes to Console.Out, so the log is caught here, and the real writer is
        // restored before the checks.
        Console.SetOut(log);
        Program.Run("1 Space");
        Console.SetOut(console);
        Assert.Equal("Blue Inventory: \nTrash 2\n\nRed Inventory: \nTrash 4\n\n", log.ToString());
        Program.Run("1 Backspace");
        Assert.Equal("MainMenu", Engine.activeScene);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesResumeRestartsTimeAndQuitEndsTheProgram()
    {
        foreach ((string handler, string scene) in new[] { ("Credits", "Credits"), ("SettingsScene", "Settings"), ("MainMenu", "MainMenu"), ("PlayAgain", "GamePlay") })
        {
            // Each click runs one frame, so the requested scene is already active when it is
            // checked.
            Program.Run("click onClick_" + handler);
            Assert.Equal(scene, Engine.activeScene);
        }
        Time.timeScale = 0;
        Program.Run("click onClick_ResumeGame");
        Assert.Equal(1, Time.timeScale);

        TextWriter console = Console.Out;
        StringWriter screens = new StringWriter();
        Console.SetOut(screens);
        Console.SetIn(new StringReader("click onClick_QuitGame\nclick onClick_Credits\n"));
        // Main stops after the quit click, so the Credits line is never read, and only the first
        // screen and the one after the quit click are printed.
        Program.Main();
        Console.SetOut(console);
        Assert.Equal("== MainMenu ==\n== MainMenu ==\n", screens.ToString());
    }
}
