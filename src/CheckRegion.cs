/*
 * Relays a Player-tagged collider entering or leaving this trigger to OnTriggerEnter or
 * OnTriggerExit, when they are set; other tags are ignored.
 */
using System;
using UnityEngine;

public class CheckRegion : MonoBehaviour
{
	[SerializeField]
	public Collider2D _collider;

	public bool IsBox;

	public Action OnTriggerEnter;

	public Action OnTriggerExit;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player") && OnTriggerEnter != null)
		{
			OnTriggerEnter();
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("Player") && OnTriggerExit != null)
		{
			OnTriggerExit();
		}
	}
}
