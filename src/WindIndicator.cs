/*
 * At each sequence start, while enabled, picks a wind in -1..1 and shows it as the x scale, so a
 * negative wind flips the indicator.
 */
using UnityEngine;

public class WindIndicator : MonoBehaviour {
	public static WindIndicator instance;
	float wind;

	void Awake(){
		instance = this;
	}

	void OnEnable(){
		EventMaster.onSequenceStart += OnSequenceStart;
	}

	void OnDisable(){
		EventMaster.onSequenceStart -= OnSequenceStart;
	}

	void OnSequenceStart(){
		wind = Random.Range(-1f,1f);
		Vector3 s = transform.localScale;
		s.x = wind;
		transform.localScale = s;
	}

	// -1..1, the side it blows to
	public float UnitWindSpeed(){
		return wind;
	}
}
