/*
 * Declares an empty subclass of Prime31.MonoBehaviourGUI, adding no members.
 */
using UnityEngine;


public class GameCenterGUIManager : Prime31.MonoBehaviourGUI
{
}
