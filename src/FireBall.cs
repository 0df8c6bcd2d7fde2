/*
 * Enemy subtype that adds no members; all its behavior comes from Enemy.
 */
using UnityEngine;

public class FireBall : Enemy
{
}
