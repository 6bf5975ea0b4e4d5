using UnityEngine;

/// <summary>
/// Its empty Start and Update hide nothing in the base, which defines neither one.
/// </summary>
public class ItemTangStamina : ItemControll {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
