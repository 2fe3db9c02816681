/*
 * Supplies a random integer from 0 to 99 for the target panel.
 */
using UnityEngine;

public class Antenna : MonoBehaviour
{
    public int GenerateRandomNumber()
    {
        return Random.Range(0, 100);
    }
}
