/*
 * Replaces a lost ball: if any life remains, the paddle creates one after three seconds.
 */
using System.Collections;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{ 
    private CarriageMovement carriage  => FindAnyObjectByType<CarriageMovement>();
    private HPController hp => FindAnyObjectByType<HPController>();

    public void CreateNewBall()
    {
        // HPController subtracts the life first, so losing the last one spawns no ball.
        if(hp.CurrentHp != 0)
        StartCoroutine(CreateBallWithDelay());
    }

    private IEnumerator CreateBallWithDelay()
    {
        yield return new WaitForSeconds(3f);
        carriage.CreateBall();
    }
}
