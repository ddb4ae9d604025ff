/*
 * Runs the level sequence from the Levels prefabs, starting at index 0. When the current level
 * instance has no children left, or K is pressed, it destroys the level and every ball. Then it
 * builds the next level and a fresh ball after three seconds, or loads the win scene after one.
 * isLevelChanging blocks repeat triggers and stops HPController charging a life for the removed
 * balls.
 */
using System.Collections;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject[] Levels;
    private GameObject CurrentLevel;

    public int CurrentLevelId;
    public bool isLevelChanging;

    private SceneChanger changer => FindAnyObjectByType<SceneChanger>();

    private CarriageMovement carriage => FindAnyObjectByType<CarriageMovement>();



    private void Start()
    {
        CurrentLevelId = 0;
        CreateNewLevel(CurrentLevelId);
    }

    private void Update()
    {
        // Bricks are children of the level instance, so zero children means all of them were
        // destroyed.
        if (CurrentLevel != null && CurrentLevel.transform.childCount == 0 && !isLevelChanging)
        {
            isLevelChanging = true;
            ChangeLevel();
        }

        if (Input.GetKeyDown(KeyCode.K) && !isLevelChanging)
        {
            isLevelChanging = true;
            ChangeLevel();
        }

    }



    private void ChangeLevel()
    {
        Destroy(CurrentLevel);

        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");

        foreach (GameObject ball in balls)
        {
            Destroy(ball);
        }


        CurrentLevelId++;

        if(CurrentLevelId < Levels.Length)
        {
            StartCoroutine(CreateNewLevelWithDelay(CurrentLevelId, 3f));
        }
        else
        {
            StartCoroutine(LoadWinScreenWithDelay());
        }
        
    }

    private IEnumerator LoadWinScreenWithDelay()
    {
        yield return new WaitForSeconds(1f);
        changer.LoadWinScene();
    } 

    private IEnumerator CreateNewLevelWithDelay(int id, float delay)
    {
        yield return new WaitForSeconds(delay);
        CreateNewLevel(id);
        carriage.CreateBall();
        // Cleared after the new ball is created, so HPController's next check finds a ball and
        // charges no life.
        isLevelChanging = false; 
    }

    void CreateNewLevel(int id)
    {
        CurrentLevel = Instantiate(Levels[id]);
    }
}
