/*
 * Declares an empty Prime31 MonoBehaviourGUI component with no members of its own.
 */
using UnityEngine;
using Prime31;
	
public class TwitterUIManager : MonoBehaviourGUI {}
