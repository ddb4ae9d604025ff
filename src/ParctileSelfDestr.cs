/*
 * Removes the object once its particle system is no longer alive.
 */
using UnityEngine;

public class ParctileSelfDestr : MonoBehaviour
{
    private ParticleSystem ps => GetComponent<ParticleSystem>();

    private void Update()
    {
        if(ps != null && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
