/*
 * Drives the round loop. StartGame hides the menu, and half a second later Begin draws a target
 * and starts the cannon. Pressing Space fires, clears the target, and either schedules the next
 * Begin or ends the game when lives hit zero. The static gameStarted flag survives scene reloads,
 * so Restart skips the menu while MainMenu clears it first. Score changes go through UpdateScore,
 * which also persists the high score.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public int lives = 3;
    private bool isGamePlaying = false;
    public AudioSource buttonSFX;
    private static bool gameStarted = false;
    
    public GameObject mainMenuPanel;
    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public TMP_Text finalScoreTextTMP;
    public TMP_Text currentScoreTextTMP;
    public TargetPanel targetPanel;
    public Cannon cannon;
    public int score;
    private int highScore;
    public TMP_Text scoreTextTMP;
    public TMP_Text highScoreTextTMP;
    public GameObject[] hearts;
    
    void Start()
    {
        // Loads the saved best, defaulting to 0 on the first run, before refreshing the labels.
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        UpdateScore();
        
        if (gameStarted)
        {
            StartGame();
        }
    }

    public void StartGame()
    {
        buttonSFX.Play();
        gameStarted = true;
        mainMenuPanel.SetActive(false);
        // Undoes a pause carried over from before a scene reload, since timeScale is global.
        Time.timeScale = 1f;
        Invoke("Begin", 0.5f);
    }

    private void Begin()
    {
        isGamePlaying = true;
        targetPanel.ShowNewNumber();
        cannon.InitiateCannon();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && lives != 0 && isGamePlaying)
        {
            cannon.ShootBubble();
            targetPanel.ClearPanel();
            // Cleared so further presses are ignored until the delayed Begin re-enables input.
            isGamePlaying = false;
            
            if (lives != 0)
            {
                Invoke("Begin", 0.5f);
            }
            else
            {
                GameOver();
            }
        }
    }

    public void UpdateScore()
    {
        if (score > highScore)
        {
            highScore = score;
        }

        scoreTextTMP.text = score.ToString();
        highScoreTextTMP.text = "High Score: " + highScore.ToString();
        // Saved on every call, so the best score survives quitting.
        PlayerPrefs.SetInt("HighScore", highScore);
        PlayerPrefs.Save();
    }

    public void GameOver()
    {
        isGamePlaying = false;
        finalScoreTextTMP.text = "Your Score: " + score.ToString();
        gameOverPanel.SetActive(true);
    }

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Pause()
    {
        buttonSFX.Play();
        isGamePlaying = false;
        Time.timeScale = 0;
        currentScoreTextTMP.text = "Your Score: " + score.ToString();
        pausePanel.SetActive(true);
    }

    public void Resume()
    {
        buttonSFX.Play();
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        // Input resumes only if the cannon is still cycling; if the game was paused between shots,
        // the pending Begin restores it once time runs again.
        isGamePlaying = cannon.isPowerIncreasing;
    }

    public void MainMenu()
    {
        buttonSFX.Play();
        gameStarted = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ExitGame()
    {
        buttonSFX.Play();
        Application.Quit();
    }
}
