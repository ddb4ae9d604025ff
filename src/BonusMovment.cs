/*
 * Drops a bonus straight down at speed units per second and destroys it below y = -5.
 */
using UnityEngine;

public class BonusMovment : MonoBehaviour
{
    public float speed = 2f;
    

    private void Update()
    {
        transform.Translate(Vector2.down * speed * Time.deltaTime);

        if (transform.position.y < -5f)
        {
            Destroy(gameObject);
        }
    }
}
