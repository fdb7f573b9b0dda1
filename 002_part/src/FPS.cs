/*
 * Creates a separate GUIText object at start and refreshes its text on every late update. The text
 * shows the frame count of the last completed window and an instant rate computed from the current
 * deltaTime.
 */
using UnityEngine;
 
public class FPS : MonoBehaviour
{
	private GUIText txt;
	private GameObject obj;
	
	private int interval_conter;
	public Color TextColor = Color.white;
	
	private int _lastf;
	private float interval;
	
	private void Start ()
    {
        obj = new GameObject();
        obj.name = "FPS";
        obj.transform.localPosition = new Vector3(0.5f,0.05f,0);
        txt = obj.AddComponent(typeof(GUIText)) as GUIText;
        
		interval = 0;
		interval_conter = 0;
    }
 
    private void LateUpdate ()
    {
		interval_conter++;
		// A window closes once more than a second has passed since the last one; if 58 frames were
		// counted by then, 58 is shown until the next window closes.
		if(Time.timeSinceLevelLoad - interval > 1)
		{
			interval = Time.timeSinceLevelLoad;
			_lastf = interval_conter;
			interval_conter = 0;
		}
        txt.text = string.Format ("FPS: {0: #}   cFPS: {1: #.#}", _lastf, 1.0f/Time.deltaTime);
    }
}
