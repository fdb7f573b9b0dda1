/*
 * Forwards every event on its collider, including synthetic cancels, unchanged to UI_Manager.
 */
using UnityEngine;

public class UI_Button : UI_BaseClass
{
    public GameObject RelatedObject;

    protected override void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent)
    {
        UI_Manager.Instance.ReceiveMouseTouchEvent(this, mouseOrTouchEvent);
    }
}
