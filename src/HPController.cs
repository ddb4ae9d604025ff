/*
 * Tracks lives and shows them as the first CurrentHp children of this object's transform. Every
 * frame it looks for Ball-tagged objects. When none remain outside a level change, it costs one
 * life and asks SpawnManager for a new ball. Reaching zero loads scene 2 after a one-second delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HPController : SoundController
{
    public int CurrentHp;

    private Transform heartsContainer; 

    private bool hasTakenDamage = false;

    private SpawnManager spawn => FindAnyObjectByType<SpawnManager>();

    private LevelManager level => FindAnyObjectByType<LevelManager>();

    private void Start()
    {
        heartsContainer = transform;
        UpdateHearts();
    }

    private void Update()
    {
        CheckBalls();
    }

    public void TakeDamage(int damage)
    {
        if (damage > 0)
        {
            PlaySound(sounds[0], 1f, 0.85f, 1.2f);
        }
        // Lives stay within 0..3: zero also starts the game-over delay, and anything above 3 is
        // cut back.
        CurrentHp -= damage;

        if (CurrentHp <= 0)
        {
            CurrentHp = 0;
            StartCoroutine(GameOverWithDelay());
        }

        if (CurrentHp > 3)
        {
            CurrentHp = 3;
        }

        UpdateHearts();
    }

    private void CheckBalls()
    {
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");

        // hasTakenDamage latches so a lost ball costs one life only; it clears once a ball exists
        // again, which SpawnManager supplies three seconds later.
        if (balls.Length == 0 && !hasTakenDamage && !level.isLevelChanging)
        {
            TakeDamage(1);
            spawn.CreateNewBall();
            hasTakenDamage = true;
        }
        else if (balls.Length > 0)
        {
            hasTakenDamage = false;
        }
    }

    private IEnumerator GameOverWithDelay()
    {
        yield return new WaitForSeconds(1f);
        GameOver();
    }

    private void GameOver()
    {
        SceneManager.LoadScene(2);
    }

    private void UpdateHearts()
    {
        for (int i = 0; i < heartsContainer.childCount; i++)
        {
            if (i < CurrentHp)
            {
                heartsContainer.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                heartsContainer.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
