/*
 * Moves one ball: until launched it follows the paddle's x, and a click while the game is unpaused
 * sends it straight up at initialSpeed. Each collision resets its speed to initialSpeed, paddle
 * hits steer it by where it struck, and near-axis paths get a small random turn. Falling below y =
 * -6 destroys it, and HPController reacts once no Ball-tagged object remains.
 */
using UnityEngine;

public class BallMovement : MonoBehaviour
{
    public float initialSpeed = 5f;
    private float minVelocityAngle = 0.1f;

    public bool isActive;

    private HPController hPController => FindAnyObjectByType<HPController>();

    private Rigidbody2D rb => GetComponent<Rigidbody2D>();

    private GameObject paddle => GameObject.FindGameObjectWithTag("Paddle");

    private void Update()
    {       
        if(!isActive)
        {
            transform.position = new Vector3(paddle.transform.position.x, transform.position.y, transform.position.z);
        }

        if (Input.GetMouseButtonDown(0) && !isActive && Time.timeScale != 0)
        {
            LaunchBall();
        }

        if(transform.position.y <= -6f) 
        {
            DestroyBall();
        }

    }

    public void LaunchBall()
    {
        isActive = true;
        Vector2 initialDirection = Vector2.up;
        rb.velocity = initialDirection * initialSpeed;
    }

    private void DestroyBall()
    {
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision) 
    {
        rb.velocity = rb.velocity.normalized * initialSpeed;
        if (collision.gameObject.CompareTag("Paddle"))
        {
            Vector3 ballPosition = transform.position;
            Vector3 paddlePosition = collision.transform.position;

            float paddleWidth = collision.collider.bounds.size.x;

            // Offset from the paddle centre over half its width gives x in about -1..1 with y
            // fixed at 1; e.g. 0.5 right of centre on a 2-wide paddle gives (0.5, 1), about (0.45,
            // 0.89) normalized, so speed 5 yields (2.24, 4.47).
            Vector2 newDirection = new Vector2((ballPosition.x - paddlePosition.x) / (paddleWidth / 2), 1f).normalized;

            rb.velocity = newDirection * initialSpeed;
        }

        // Speed is already initialSpeed here, so this catches paths with an almost-zero component
        // and rotates them 15 to 25 degrees counterclockwise.
        if (Mathf.Abs(rb.velocity.x) < minVelocityAngle || Mathf.Abs(rb.velocity.y) < minVelocityAngle)
        {
            float randomAngle = Random.Range(15f, 25f);
            Vector2 correctedVelocity = Quaternion.Euler(0, 0, randomAngle) * rb.velocity.normalized;
            rb.velocity = correctedVelocity * initialSpeed;
        }
    }


}
