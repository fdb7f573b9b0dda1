/*
 * Moves the object each frame at speed along a random direction masked by axis and offset by
 * baseDir, optionally adding gravity.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public bool gravity;

    public float speed = 30;

    private Vector3 dir;
    public Vector3 baseDir = Vector3.zero;

    public Vector3 axis = Vector3.forward;

    void Start()
    {
        // All components start non-negative, and Scale multiplies them one by one, so the default
        // axis keeps only z.
        dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
        dir.Scale(axis);
        dir += baseDir;
    }

    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
        if (gravity)
            transform.Translate(Physics.gravity * Time.deltaTime);
    }
}
