using UnityEngine;

public class MovingGroundEnemy : Enemy
{
}
