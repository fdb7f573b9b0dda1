using UnityEngine;

public class AirEnemy : Enemy
{
}
