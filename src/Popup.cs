/*
 * Plays a one-shot popup over MaxTime seconds. It moves from StartPos to EndPos on an eased path,
 * scales from its starting size by ScaleAnim and takes its alpha from BlendAnim. Then it destroys
 * its own object.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	float timer;
	public float MaxTime;
	public Vector3 StartPos;
	public Vector3 EndPos;
	
	public AnimationCurve ScaleAnim;
	public AnimationCurve BlendAnim;
	
	public bool PlayAudio;
	
	
	Vector3 org_scale;
	
	// Use this for initialization
	void Start () {
		org_scale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		
		float t = timer/MaxTime;
		
		transform.localPosition = Vector3.Lerp(StartPos,EndPos, easing_function1(t));
		transform.localScale = org_scale*ScaleAnim.Evaluate(t);
		
		Color c = Color.white; c.a = BlendAnim.Evaluate(t);
		
		renderer.material.color = c;
		if(timer>=MaxTime){
			Destroy(gameObject);
		}
	}
	
	float easing_function1(float t){
		t = Mathf.Clamp01(t);
		float b = 0.0f;
		float c = 1.0f;
		float d = 40f;
		t *= d;
		t /= d;
		float ts = t*t;  
		float tc = ts*t;
		// 4t^3 - 6t^2 + 3t rises quickly, pauses at t = 0.5 (value 0.5, slope 0) and then speeds
		// up again to reach 1 at t = 1.
		return b+c*(4*tc + -6*ts + 3*t);
	}
	
}
