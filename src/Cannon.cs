/*
 * Cycles a displayed power value every 0.4 seconds until the player fires, then compares it with
 * the target panel's number: a match spawns a random bubble and adds 10 points, and a miss costs a
 * life and hides one heart. GameController starts the cycle through InitiateCannon and fires
 * through ShootBubble. It also reads isPowerIncreasing to decide whether resuming from pause
 * re-enables input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Cannon : MonoBehaviour
{
    private bool lockKey = false;
    public AudioSource hurtSFX;
    public AudioSource bubbleShotSFX;
    public GameController gameController;
    public TargetPanel targetPanel;
    public TextMeshPro powerTextTMP;
    private int currentPower;
    public GameObject[] bubblePrefabs;
    public Transform firePoint;

    public bool isPowerIncreasing = false;
    private Coroutine powerCoroutine;

    public void InitiateCannon()
    {
        // Refuses to start a second cycle while one is running, and does nothing once lives reach
        // zero.
        if (!isPowerIncreasing && gameController.lives != 0)
        {
            powerCoroutine = null;
            powerCoroutine = StartCoroutine(IncreasePower());
        }
    }

    IEnumerator IncreasePower()
    {
        isPowerIncreasing = true;
        while (true)
        {
            int randomNumber;
            
            // Roughly 30% of ticks show the current target, so matches come up often; the rest
            // pick any value from 0 to 99.
            if (Random.Range(0f, 1f) < 0.3f)
            {
                randomNumber = targetPanel.targetText;
            }
            else
            {
                randomNumber = Random.Range(0, 100);
            }
            
            powerTextTMP.text = randomNumber.ToString();
            currentPower = randomNumber;
            
            yield return new WaitForSeconds(0.4f);
        }
    }

    public void ShootBubble()
    {
        if (!lockKey)
        {
            lockKey = true;
            if(isPowerIncreasing)
            {
                StopCoroutine(powerCoroutine);
            }
            if (currentPower == targetPanel.targetText)
            {  
                GameObject bubblePrefab = bubblePrefabs[Random.Range(0, bubblePrefabs.Length)];
                bubbleShotSFX.Play();
                Instantiate(bubblePrefab, firePoint.position, Quaternion.identity);
            
                gameController.score += 10;
                gameController.UpdateScore();
                ClearCannon();
            }
            else
            {
                hurtSFX.Play();
                gameController.lives--;
                // lives is decremented before indexing, so with 3 lives the first miss hides
                // hearts[2] and the third hides hearts[0].
                gameController.hearts[gameController.lives].SetActive(false);
                ClearCannon();
            }
            lockKey = false;
            isPowerIncreasing = false;
        }
    }

    public void ClearCannon()
    {
        powerTextTMP.text = "..";
    }
}
