/*
 * Drives the example host through xUnit facts, each starting from a fresh launch with no saved
 * high score. Each test feeds Program.Play button names, "space" or empty lines, and checks the
 * one-line summary it returns along with the sound lines captured from the console. Every Play
 * call is one 0.1 s frame, so frame counts in the assertions stand for game time. Shoot polls
 * frames until the target and power texts agree or differ as asked, then fires in a frame of its
 * own.
 */
using System;
using System.IO;
using Xunit;

// One class, so the tests run one at a time.
public class GameTests
{
    /// <summary>
    /// Collects what Console prints once the constructor redirects it, chiefly the "(sound: ...)"
    /// lines from AudioSource.Play.
    /// </summary>
    readonly StringWriter output = new();
    static string Target => Program.game.targetPanel.targetTextTMP.text;
    static string Power => Program.game.cannon.powerTextTMP.text;

    public GameTests()
    {
        // The stub PlayerPrefs reads the HighScore key from this file, so deleting it keeps one
        // test's saved best score from reaching the next.
        File.Delete("HighScore.pref");
        Relaunch();
        // Redirected only after the launch, so nothing printed while the scene is built reaches
        // output.
        Console.SetOut(output);
    }

    // MainMenu clears the static flag, as a new launch has it.
    static string Relaunch()
    {
        // On the first test game is still null, so this call is skipped.
        Program.game?.MainMenu();
        return Program.Launch();
    }

    static string Wait(int frames)
    {
        string line = "";
        for (int i = 0; i < frames; i++)
        {
            line = Program.Play("");
        }
        return line;
    }

    static string Shoot(bool hit)
    {
        // Waits up to 999 frames while no target is shown ("..") or while the power-equals-target
        // test disagrees with hit; for hit false, it stops at the first frame where power differs
        // from target.
        for (int i = 0; i < 999 && (Target == ".." || (Power == Target) != hit); i++)
        {
            Program.Play("");
        }
        return Program.Play("space");
    }

    static void AssertRoundAfter(int frames)
    {
        Assert.StartsWith("target ..", Wait(frames - 1));
        // The summary starts "target X |", so the second space-separated word is the target text,
        // which must be a number from 0 to 99.
        Assert.InRange(int.Parse(Wait(1).Split(' ')[1]), 0, 99);
    }

    [Fact]
    public void StartGameCyclesThePowerEveryFourFrames()
    {
        Assert.EndsWith("panel: none", Program.Play("StartGame"));
        Assert.Equal("(sound: button)\n", output.ToString());
        AssertRoundAfter(4);
        int matches = 0;
        // In each of 100 cycles the power text holds for three frames and may change on the
        // fourth; between 15 and 50 cycles end with power equal to target.
        for (int tick = 0; tick < 100; tick++)
        {
            string before = Power;
            Wait(3);
            Assert.Equal(before, Power);
            Wait(1);
            matches += Power == Target ? 1 : 0;
        }
        Assert.InRange(matches, 15, 50);
    }

    [Fact]
    public void HitScoresAndItsBubbleRisesToTen()
    {
        Program.Play("StartGame");
        Assert.StartsWith("target .. | power .. | score 10 | High Score: 10 | hearts 3 | bubbles [0]", Shoot(true));
        Assert.Contains("(sound: bubble shot)", output.ToString());
        Program.Play("space");
        AssertRoundAfter(4);
        // The bubble starts at 0 in the shot frame, and 1 + 4 + 14 = 19 frames later it reads 9.5,
        // so it rises 0.5 per frame; at 10 it is gone.
        Assert.Contains("bubbles [9.5]", Wait(14));
        Assert.Contains("bubbles []", Wait(1));
    }

    [Fact]
    public void MissesHideHeartsFromTheLastAndTheThirdEndsTheGame()
    {
        Program.Play("StartGame");
        Shoot(true);
        Assert.Contains("hearts 2", Shoot(false));
        Assert.Contains("(sound: hurt)", output.ToString());
        Assert.False(Program.game.hearts[2].activeSelf);
        AssertRoundAfter(5);
        Shoot(false);
        Assert.True(Program.game.hearts[0].activeSelf);
        Shoot(false);
        output.GetStringBuilder().Clear();
        Program.Play("space");
        Assert.EndsWith("hearts 0 | bubbles [] | panel: game over, Your Score: 10", Wait(20));
        // Nothing printed since the last space shows that a press after the third miss plays no
        // sound.
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void PauseFreezesTimeAndSpaceUntilResume()
    {
        Program.Play("StartGame");
        Shoot(true);
        Program.Play("Pause");
        Program.Play("Resume");
        Program.Play("space");
        AssertRoundAfter(3);
        string paused = Program.Play("Pause");
        // The Pause frames add nothing: of the frames since the shot, the five in Resume, space
        // and the three waits move the bubble, and 5 × 0.5 = 2.5.
        Assert.EndsWith("bubbles [2.5] | panel: paused, Your Score: 10", paused);
        Wait(9);
        Assert.Equal(paused, Program.Play("space"));
        Assert.Contains("bubbles [3] | panel: none", Program.Play("Resume"));
        // Six parts mean five button sounds: StartGame, Pause, Resume, Pause, Resume.
        Assert.Equal(6, output.ToString().Split("button").Length);
        Assert.Contains("hearts 2", Shoot(false));
    }

    [Fact]
    public void RestartPlaysAtOnceAndMainMenuWaitsInANewScene()
    {
        Program.Play("StartGame");
        Shoot(true);
        Shoot(false);
        Assert.StartsWith("target .. | power .. | score 0 | High Score: 10 | hearts 3 | bubbles [] | panel: none", Program.Play("Restart"));
        AssertRoundAfter(5);
        Shoot(false);
        Assert.EndsWith("hearts 3 | bubbles [] | panel: main menu", Program.Play("MainMenu"));
        // Ten frames on the menu leave the target at "..", so no round starts there.
        Assert.StartsWith("target ..", Wait(10));
    }

    [Fact]
    public void ExitGameEndsTheProgram()
    {
        Console.SetIn(new StringReader("ExitGame\nStartGame\n"));
        Program.Main();
        // Main stops after ExitGame and never reads StartGame; only the launch line, the button
        // sound and one summary still on the main menu are printed.
        Assert.Matches(@"^[^\n]*\n\(sound: button\)\n[^\n]*main menu\n$", output.ToString());
    }

    [Fact]
    public void LaunchShowsTheMenuWithTheBestScoreOfEarlierRuns()
    {
        // Space on the menu plays no sound and scores nothing.
        Assert.EndsWith("score 0 | High Score: 0 | hearts 3 | bubbles [] | panel: main menu", Program.Play("space"));
        Assert.Equal("", output.ToString());
        Program.Play("StartGame");
        Shoot(true);
        Shoot(true);
        // The best score of 20 survives a relaunch while the score resets to 0.
        Assert.EndsWith("score 0 | High Score: 20 | hearts 3 | bubbles [] | panel: main menu", Relaunch());
        Program.Play("StartGame");
        Assert.Contains("score 10 | High Score: 20", Shoot(true));
        // A later run scoring only 10 leaves the best score at 20.
        Assert.Contains("High Score: 20", Relaunch());
    }
}
