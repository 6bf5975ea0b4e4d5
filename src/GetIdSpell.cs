using UnityEngine;


/// <summary>
/// Holds a spell id set in the Inspector; this class has no behaviour of its own.
/// </summary>
public class GetIdSpell : MonoBehaviour {
	public int Id;

	// Use this for initialization
	void Start () {	
	}
}
