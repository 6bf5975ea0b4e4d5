/*
 * Raises OnAttack once per AttackRate seconds of frame time while enabled; the counter resets to 0
 * rather than subtracting, so leftover time is dropped.
 */
using System;
using UnityEngine;

public class AttackFollowTime : MonoBehaviour
{
	public Action OnAttack;

	private float _countTime;

	public float AttackRate = 1f;

	private void OnEnable()
	{
		// Starting at AttackRate makes the first attack fire on the first Update after enabling.
		_countTime = AttackRate;
	}

	private void Update()
	{
		_countTime += Time.deltaTime;
		if (_countTime >= AttackRate)
		{
			_countTime = 0f;
			if (OnAttack != null)
			{
				OnAttack();
			}
		}
	}
}
