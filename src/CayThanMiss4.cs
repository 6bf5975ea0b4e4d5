/*
 * An object with hit points that enemies damage by touching its trigger; each enemy is despawned
 * and lowers GameData's Dem count. A hit plays a short hurt animation before returning to idle,
 * and reaching zero plays the death animation, then shows the lose screen one second later.
 * OnHPChange reports HP on each change and on enable, when HP refills to MaxHpvalue.
 */
using System;
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class CayThanMiss4 : ItemBase
{
	public Action<float> OnHPChange;

	public float HpValue;

	public float MaxHpvalue = 100f;

	[SerializeField]
	private bool _bengingAtk;

	[SerializeField]
	private bool _isDie;

	[SpineAnimation]
	public string Idle;

	[SpineAnimation]
	public string BeingAtk;

	[SpineAnimation]
	public string Die;

	private SkeletonAnimation _skeletonAnimation;

	private void Awake()
	{
		_skeletonAnimation = GetComponent<SkeletonAnimation>();
	}

	private void OnEnable()
	{
		HpValue = MaxHpvalue;
		_bengingAtk = false;
		_isDie = false;
		_skeletonAnimation.loop = true;
		_skeletonAnimation.AnimationName = Idle;
		if (OnHPChange != null)
		{
			OnHPChange(HpValue);
		}
	}

	private void TruMau(float Dame)
	{
		// Damage applies on every hit, but a hit during the hurt animation does not restart it.
		if (!_bengingAtk)
		{
			_bengingAtk = true;
			_skeletonAnimation.loop = false;
			_skeletonAnimation.AnimationName = BeingAtk;
			StartCoroutine(BeingAttk());
		}
		HpValue -= Dame;
		if (OnHPChange != null)
		{
			OnHPChange(HpValue);
		}
		// _isDie makes the death coroutine and ShowLose start only once, even if hits keep
		// arriving and HP goes below zero.
		if (HpValue <= 0f && !_isDie)
		{
			_isDie = true;
			_skeletonAnimation.loop = false;
			_skeletonAnimation.AnimationName = Die;
			StartCoroutine(CayDie());
		}
	}

	private IEnumerator CayDie()
	{
		yield return new WaitForSeconds(1f);
		GameData.Instance.ShowLose();
	}

	private IEnumerator BeingAttk()
	{
		yield return new WaitForSeconds(0.46f);
		// Once dead, this skips the idle reset so the death animation is not cut off, and
		// _bengingAtk stays true until the next enable.
		if (!_isDie)
		{
			_skeletonAnimation.loop = true;
			_skeletonAnimation.AnimationName = Idle;
			_bengingAtk = false;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Enemy"))
		{
			TruMau(other.GetComponent<EnemyBasic>().Damage);
			GameData.Instance.Dem--;
			GameData.Instance.enemy.Despawn(other.transform);
		}
	}
}
