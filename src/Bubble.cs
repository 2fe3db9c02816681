/*
 * Rises at speed units per second, independent of frame rate, and destroys itself at or above
 * destroyY.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
    public float speed = 5f;
    public float destroyY = 10f;

    void Update()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);

        if (transform.position.y >= destroyY)
        {
            Destroy(gameObject);
        }
    }
}
