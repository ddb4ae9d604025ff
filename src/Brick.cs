/*
 * A breakable brick: each Ball collision costs a hit point and plays a sound, then either swaps
 * the sprite by remaining hits or destroys the brick. Normal bricks break with a particle burst
 * and a chance of dropping a bonus. A Bomb-tagged brick instead destroys every other Brick-tagged
 * object without bonuses. Bricks with canMove slide back and forth around their starting x.
 */
using UnityEngine;

public class Brick : SoundController
{
    private SpriteRenderer spriteRenderer => GetComponent<SpriteRenderer>();


    public Sprite[] sprites;
    public ParticleSystem particleEffect;
    public GameObject[] bonuses;

    public bool canMove;
    public int hitPoints = 1;
    private bool movingRight;
    public float moveDistance = 2f;
    public float moveSpeed = 2f;
    public bool startMovingRight = true;
    private Vector3 startingPosition;

    private void Start()
    {
        startingPosition = transform.position;
        movingRight = startMovingRight;
        
    }

    private void Update()
    {
        if(canMove) { MoveBrick();}
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ball"))
        {
            hitPoints--;
            PlaySound(sounds[0], 1f, 0.85f, 1.2f);
            if (hitPoints > 0)
            {
                // sprites needs an entry for each remaining count; a 3-hit brick shows sprites[2],
                // then sprites[1], then breaks.
                spriteRenderer.sprite = sprites[hitPoints];
            }
            else
            {
                if (CompareTag("Bomb"))
                {
                    Explode();
                }
                else
                {
                    DestroyBrick();
                }
            }
        }
    }



    private void Explode()
    {
        GameObject[] allBricks = GameObject.FindGameObjectsWithTag("Brick");

        foreach (GameObject brick in allBricks)
        {
            
            if (brick != gameObject) 
            {
                Brick brickScript = brick.GetComponent<Brick>();
                if (brickScript != null)
                {
                    brickScript.DestroyBrickWithoutBonus();
                }
            }
        }
        

        // The bomb itself gets no particle effect and no bonus.
        Destroy(gameObject);
    }

    private void DestroyBrick()
    {
        HitEffect();
        SpawnBonus();
        Destroy(gameObject);
    }

    public void DestroyBrickWithoutBonus()
    {
        HitEffect();
        Destroy(gameObject);
    }


    private void HitEffect()
    {
        if (particleEffect != null)
        {
            // Copies the brick's colour into the referenced particle system before cloning it, so
            // the burst matches the brick.
            particleEffect.startColor = spriteRenderer.color;
            Instantiate(particleEffect, transform.position, Quaternion.identity);
        }
    }

    private void SpawnBonus()
    {
        // Thresholds are cumulative: up to 0.05 gives bonuses[0] (5%), up to 0.07 bonuses[1] (2%),
        // up to 0.1 bonuses[2] (3%), and the other 90% drops nothing.
        float randomChance = Random.Range(0f, 1f);

        if (randomChance <= 0.05f)
        {
            Instantiate(bonuses[0], transform.position, Quaternion.identity);
        }
        else if (randomChance <= 0.07f)
        {
            Instantiate(bonuses[1], transform.position, Quaternion.identity);
        }
        else if (randomChance <= 0.1f)
        {
            Instantiate(bonuses[2], transform.position, Quaternion.identity);
        }
    }

    private void MoveBrick()
    {
        // Ping-pongs between startingPosition.x plus and minus moveDistance; direction flips only
        // once an edge is reached, so the brick can pass it by up to one frame's step.
        float moveStep = moveSpeed * Time.deltaTime;

        if (movingRight)
        {
            transform.position += new Vector3(moveStep, 0, 0);

            if (transform.position.x >= startingPosition.x + moveDistance)
            {
                movingRight = false;
            }
        }
        else
        {
            transform.position -= new Vector3(moveStep, 0, 0);

            if (transform.position.x <= startingPosition.x - moveDistance)
            {
                movingRight = true;
            }
        }
    }


}
