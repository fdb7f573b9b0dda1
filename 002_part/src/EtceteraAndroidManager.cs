/*
 * Declares an empty subclass of Prime31.AbstractManager, adding no members.
 */
using UnityEngine;


public class EtceteraAndroidManager : Prime31.AbstractManager
{}
