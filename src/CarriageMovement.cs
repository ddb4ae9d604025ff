/*
 * Drives the paddle: every frame it eases toward the mouse's x and is clamped to stay fully on
 * screen. It creates the first ball at start and on request. It also handles caught bonuses by
 * object name: restoring a life, adding a second ball, or temporarily widening the paddle.
 * Widening runs as a coroutine that grows, waits and shrinks, with a shared counter letting a
 * newer bonus take over.
 */
using System.Collections;
using UnityEngine;

public class CarriageMovement : SoundController
{
    public float moveSpeed;
    public GameObject ballPref;

    public bool canStart = true;

    public float extensionMultiplier = 1.5f;
    public float duration = 20f;
    public float transitionSpeed = 1f;

    private Vector3 originalScale;
    private int extensions;

    private float screenLeftLimit => Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
    private float screenRightLimit => Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;

    /// <summary>
    /// Half the rendered width, so the clamp keeps both edges inside the screen limits.
    /// </summary>
    private float carriageWidth => GetComponent<Renderer>().bounds.extents.x;

    private HPController hp => FindAnyObjectByType<HPController>();

    private void Start()
    {        
        CreateBall();

        originalScale = transform.localScale;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Bonus"))
        {
            // Instantiated bonuses get a suffix such as (Clone) on their names, so matching uses
            // the prefix.
            string bonusName = collision.gameObject.name;

            PlaySound(sounds[0], 1f, 0.85f, 1.2f);

            if (bonusName.StartsWith("HP"))
            {
                // A negative amount raises HP; TakeDamage caps it at 3 and plays no hurt sound.
                hp.TakeDamage(-1);
            }
            else if (bonusName.StartsWith("DoubleBall"))
            {
                CreateDoubleBall();
            }
            else if (bonusName.StartsWith("Extension"))
            {
                StartCoroutine(HandleExtensionBonus());
            }

            Destroy(collision.gameObject);
        }
    }

    private void CreateDoubleBall()
    {
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");

        if(ball != null)
        {
            // The extra ball starts where an existing ball is and flies straight up; with no ball
            // in play nothing is created.
            BallMovement newBall = Instantiate(ballPref, ball.transform.position, Quaternion.identity).GetComponent<BallMovement>();
            newBall.isActive = true;
            newBall.LaunchBall();
        }
    }

    private IEnumerator HandleExtensionBonus()
    {
        extensions++;
        // The target is absolute, so overlapping bonuses never widen past extensionMultiplier
        // times the original; e.g. original x 1 gives 1.5.
        float targetScaleX = originalScale.x * extensionMultiplier;

        // Lerp with a per-frame fraction only approaches the target, so the loop stops within 0.01
        // and the next line snaps the rest.
        while (transform.localScale.x < targetScaleX - 0.01f)
        {
            float newScaleX = Mathf.Lerp(transform.localScale.x, targetScaleX, transitionSpeed * Time.deltaTime);
            transform.localScale = new Vector3(newScaleX, originalScale.y, originalScale.z);
            yield return null;
        }

        transform.localScale = new Vector3(targetScaleX, originalScale.y, originalScale.z);

        yield return new WaitForSeconds(duration);

        // A bonus caught while shrinking takes the paddle over, so the two loops don't fight.
        int caught = extensions;
        while (caught == extensions && transform.localScale.x > originalScale.x + 0.01f)
        {
            float newScaleX = Mathf.Lerp(transform.localScale.x, originalScale.x, transitionSpeed * Time.deltaTime);
            transform.localScale = new Vector3(newScaleX, originalScale.y, originalScale.z);
            yield return null;
        }

        if (caught == extensions)
        {
            transform.localScale = originalScale;
        }
    }




    private void Update()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = transform.position.z;

        Vector3 targetPosition = new Vector3(mousePosition.x, transform.position.y, transform.position.z);
        // Covers moveSpeed × deltaTime of the remaining gap each frame; e.g. 10 × 0.016 closes 16%
        // of it.
        Vector3 newPosition = Vector3.Lerp(transform.position, targetPosition, moveSpeed * Time.deltaTime);

        newPosition.x = Mathf.Clamp(newPosition.x, screenLeftLimit + carriageWidth, screenRightLimit - carriageWidth);

        transform.position = newPosition;

    }

    public void CreateBall()
    {
        // The ball appears one unit above the paddle's centre.
        Instantiate(ballPref, new Vector3(transform.position.x, transform.position.y + 1f), Quaternion.identity);
    }
}
