/*
 * A plain data record for one pointer event, holding its phase, position and mouse or touch index.
 */
using UnityEngine;

public enum MouseOrTouchType
{
	TouchOrMouseDown,
	TouchingOrHold,
	DetouchOrMouseUp,
	CANCEL
}

public class MouseOrTouchEvent
{
	public MouseOrTouchType type;
	public Vector3 pos;
	public int mouseOrTouchIndex;
}
