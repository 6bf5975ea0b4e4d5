using UnityEngine;

/// <summary>
/// Its empty Start and Update add no behaviour to the inherited pickup logic.
/// </summary>
public class ItemX2Coin : ItemControll {
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
