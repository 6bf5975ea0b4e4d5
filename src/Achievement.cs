/*
 * Three integer counters that CreatDataJson saves as JSON.
 */
using System;
using UnityEngine;

[Serializable]
public class Achievement
{
	public int KillEnemy;

	public int UseStamina;

	public int UseGem;
}
