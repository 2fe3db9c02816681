// Example host: plays the engine's part, building the scene and running a frame a typed line.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Lines matching one of these names call the public GameController method of that name by
    /// reflection, as a UI button would; any other line counts only as input.
    /// </summary>
    static readonly string[] buttons = { "StartGame", "Pause", "Resume", "Restart", "MainMenu", "ExitGame" };
    /// <summary>
    /// BuildScene sets this on each scene load, and Play and the tests read all UI state through
    /// it.
    /// </summary>
    public static GameController game;

    public static void Main()
    {
        Console.WriteLine(Launch());
        // The quitting flag is checked before each read, so once a line sets it, the next input
        // line is never read.
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null; )
        {
            Console.WriteLine(Play(line));
        }
    }

    public static string Launch()
    {
        // LoadScene clears the scene's objects and then calls this builder, so the builder must be
        // set first; any later LoadScene call rebuilds the scene the same way.
        SceneManager.sceneBuilder = BuildScene;
        SceneManager.LoadScene("Game");
        // One empty frame lets every behaviour run Start before the first summary is taken.
        return Play("");
    }

    public static string Play(string line)
    {
        if (buttons.Contains(line))
        {
            // Button methods run before the frame, so their effects already show in this line's
            // summary.
            typeof(GameController).GetMethod(line).Invoke(game, null);
        }
        // Every line advances one 0.1 s frame before time scaling; only "space" counts as a key
        // press, and only for this frame.
        PlayerLoop.Frame(0.1f, line == "space" ? KeyCode.Space : null);
        string panel = game.mainMenuPanel.activeSelf ? "main menu"
            : game.pausePanel.activeSelf ? "paused, " + game.currentScoreTextTMP.text
            : game.gameOverPanel.activeSelf ? "game over, " + game.finalScoreTextTMP.text : "none";
        return $"target {game.targetPanel.targetTextTMP.text} | power {game.cannon.powerTextTMP.text}"
            + $" | score {game.scoreTextTMP.text} | {game.highScoreTextTMP.text} | hearts {game.hearts.Count(h => h.activeSelf)}"
            + $" | bubbles [{string.Join(" ", MonoBehaviour.FindObjectsOfType<Bubble>().Select(b => b.transform.position.y))}]"
            + " | panel: " + panel;
    }

    static void BuildScene()
    {
        game = new GameObject().AddComponent<GameController>();
        game.buttonSFX = new AudioSource { name = "button" };
        game.mainMenuPanel = new GameObject();
        game.pausePanel = new GameObject();
        game.pausePanel.SetActive(false);
        game.gameOverPanel = new GameObject();
        game.gameOverPanel.SetActive(false);
        game.scoreTextTMP = new TMP_Text();
        game.highScoreTextTMP = new TMP_Text();
        game.finalScoreTextTMP = new TMP_Text();
        game.currentScoreTextTMP = new TMP_Text();
        game.hearts = new[] { new GameObject(), new GameObject(), new GameObject() };

        var targetPanel = game.targetPanel = new GameObject().AddComponent<TargetPanel>();
        targetPanel.antenna = new GameObject().AddComponent<Antenna>();
        targetPanel.targetTextTMP = new TextMeshPro { text = ".." };

        var cannon = game.cannon = new GameObject().AddComponent<Cannon>();
        cannon.gameController = game;
        cannon.targetPanel = targetPanel;
        cannon.powerTextTMP = new TextMeshPro { text = ".." };
        cannon.firePoint = new GameObject().transform;
        // As an asset, the prefab stays out of SceneManager's object list, so it is never ticked
        // or found; only copies made by Instantiate enter the scene.
        cannon.bubblePrefabs = new[] { new GameObject(true).AddComponent<Bubble>().gameObject };
        cannon.hurtSFX = new AudioSource { name = "hurt" };
        cannon.bubbleShotSFX = new AudioSource { name = "bubble shot" };
    }
}
