/*
 * Returns this effect to GameData's effects pool Time seconds after each enable, so pooled effects
 * despawn themselves.
 */
using System.Collections;
using UnityEngine;

public class DespawnEffect : MonoBehaviour
{
	/// <summary>
	/// This field hides UnityEngine.Time within this class.
	/// </summary>
	public float Time = 1f;

	private void OnEnable()
	{
		StartCoroutine(DsGo());
	}

	private IEnumerator DsGo()
	{
		yield return new WaitForSeconds(Time);
		GameData.Instance.effects.Despawn(transform);
	}
}
