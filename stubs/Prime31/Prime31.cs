// Stand-in for the Prime31 plug-in base classes, written for this project; not the vendor's code.
using UnityEngine;

namespace Prime31
{
	// Base of the plug-in event managers; the scripts only derive from it.
	public class AbstractManager : MonoBehaviour
	{
	}

	// Base of the plug-in demo GUI behaviours; the scripts only derive from it.
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
