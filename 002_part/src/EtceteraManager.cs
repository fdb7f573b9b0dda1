/*
 * Declares an empty subclass of Prime31.AbstractManager, adding no members.
 */
using UnityEngine;

public class EtceteraManager : Prime31.AbstractManager
{}
