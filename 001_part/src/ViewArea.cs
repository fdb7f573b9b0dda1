/*
 * Hands its transform to an existing camera controller as the view area.
 */
using UnityEngine;

public class ViewArea : MonoBehaviour
{
    void Start()
    {
        if (CameraController.Instance)
        {
            CameraController.Instance.ViewAreaTr = transform;
        }
    }

    void OnDestroy()
    {

    }
}
