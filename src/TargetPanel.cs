/*
 * Holds the current target number, drawn from the antenna and shown on screen; ClearPanel blanks
 * only the display, leaving targetText for the cannon's comparison.
 */
using UnityEngine;
using TMPro;

public class TargetPanel : MonoBehaviour
{
    public Antenna antenna;
    public TextMeshPro targetTextTMP;
    public int targetText;

    public void ShowNewNumber()
    {
        int number = antenna.GenerateRandomNumber();
        UpdateTargetText(number);
    }

    public void UpdateTargetText(int value)
    {
        targetTextTMP.text = value.ToString();
        targetText = value;
    }

    public void ClearPanel()
    {
        targetTextTMP.text = "..";
    }
}
