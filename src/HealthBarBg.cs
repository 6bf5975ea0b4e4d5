/*
 * Eases two bars' x scale toward a target fraction, each at its own speed, so one bar trails the
 * other after a health change.
 */
using UnityEngine;

public class HealthBarBg : MonoBehaviour {

	public Transform Bar;
	public Transform Follow;

	public float Speed;
	public float SpeedFollow;

	private float _bar;
	private float _barFollow;

	private float _value;

	/// <summary>
	/// Takes fractions of full health, clamped to 0 to 1; both bars restart at the old value, so
	/// the change animates from there.
	/// </summary>
	public void Init(float oldHealth, float health)
	{
		_bar = oldHealth;
		_barFollow = oldHealth;
		_value = health;

		if (_value <= 0)
		{
			_value = 0;
		}

		if (_value >= 1)
		{
			_value = 1;
		}

		if (_bar <= 0)
		{
			_bar = 0;
			_barFollow = 0;
		}

		if (_bar >= 1)
		{
			_bar = 1;
			_barFollow = 1;
		}
	}

	void Update()
	{
		_bar = Mathf.Lerp(_bar, _value, Speed * Time.deltaTime);
		_barFollow = Mathf.Lerp(_barFollow, _value, SpeedFollow * Time.deltaTime);
		
		Bar.localScale = new Vector3(_bar, 1, 1);
		Follow.localScale = new Vector3(_barFollow, 1, 1);
	}
}
