using UnityEngine;

/// <summary>
/// Flying enemy: moves freely by its speed, with no ground under it.
/// </summary>
public class AirEnemy : Enemy
{
}
