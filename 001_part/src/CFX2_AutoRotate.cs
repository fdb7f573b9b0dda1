/*
 * Spins the object by speed degrees per second about its local axes.
 */
using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{
    public Vector3 speed = new Vector3(0f, 40f, 0f);

    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
