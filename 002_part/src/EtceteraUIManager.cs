/*
 * Prime31.MonoBehaviourGUI subclass whose only addition is an inspector-assigned testPlane
 * reference.
 */
using UnityEngine;
using Prime31;

public class EtceteraUIManager : Prime31.MonoBehaviourGUI
{
	public GameObject testPlane;
}
