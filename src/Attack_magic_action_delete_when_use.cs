using UnityEngine;

/// <summary>
/// Empty component; attaching it adds no behavior.
/// </summary>
public class Attack_magic_action_delete_when_use : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
