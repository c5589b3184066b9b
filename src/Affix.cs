using UnityEngine;

/// <summary>
/// Component with empty lifecycle methods and no behaviour.
/// </summary>
public class Affix : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
