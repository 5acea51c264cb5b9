using UnityEngine;

public class AutoKill : MonoBehaviour {
	public float _fDelay;

	// Use this for initialization
	void Start () {
		// Destroys this object _fDelay seconds after it starts.
		Destroy(this.gameObject, _fDelay);
	}
}
