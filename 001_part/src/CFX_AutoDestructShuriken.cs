/*
 * Polls the required particle system every half second. Once nothing in it or its children is
 * alive, it either deactivates the object tree or destroys the object, then stops polling.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void Start()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!particleSystem.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    gameObject.SetActiveRecursively(false);
                }
                else
                {
                    GameObject.Destroy(gameObject);
                }
                // Leaving the loop ends the coroutine, so the deactivate or destroy runs once.
                break;
            }
        }
    }
}
