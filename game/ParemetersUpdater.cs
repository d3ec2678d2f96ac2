/*
 * Holds per-object bonus values for stats and respawn times, all zero by default; it has no logic.
 */
using UnityEngine;

public class ParemetersUpdater : MonoBehaviour
{
	public float hitPoints_bonus = 0;
	public float damage_bonus = 0;
	public float moveSpeed_bonus = 0;
	public float rotateSpeed_bonus = 0;
	public float accelTime_bonus = 0;
	public float explodeRadius_bonus = 0;
	public float respawnAfterDestroyTime_bonus = 0;
	public float respawnAfterSuicideTime_bonus = 0;
}
