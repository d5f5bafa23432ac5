using UnityEngine;

/// <summary>
/// Holds head, body and weapon indices only; it has no behavior.
/// </summary>
public class CharacterLook : MonoBehaviour {

	public int head;
	public int body;
	public int weapon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
