/*
 * Animates the ready indicator. Show makes it visible and starts a loop in which it drifts
 * downward while fading in and out. Each pass restarts when progress reaches 1.3. ScheduleHide
 * makes the motion four times faster and hides the indicator when the current pass ends.
 */
using UnityEngine;

public class NaciagIcon : MonoBehaviour {
	Vector3 org_pos;
	float pos;
	float blend;
	bool animate;
	bool stop;


	// Use this for initialization
	void Start () {
		renderer.enabled = false;
		animate = false;
		org_pos = transform.localPosition;
	}

	void Update(){
		if(animate){
			// Alpha is a sine hump minus 0.1, so it stays zero near the ends of each 0 to 1 pass
			// and through the 1 to 1.3 tail.
			blend = Mathf.Clamp01(Mathf.Sin(pos*(Mathf.PI))-0.1f);
			if(!stop)
				pos+=0.014f;
			else
				pos+=0.056f;
			Vector3 v = org_pos;
			v.y += -(pos-0.5f)*1f;
			transform.localPosition = v;
			Color c = Color.white;
			c.a = blend;
			renderer.material.SetColor("_Color", c);
			if(pos>=1.3f){
				pos = 0;
				if(stop) Hide();
			}
		}
	}

	public void Show(){
		renderer.enabled = true;
		blend = 0;
		Color c = Color.white;
		c.a = blend;
		renderer.material.SetColor("_Color", c);

		animate = true;
	}

	public void ScheduleHide(){
		stop = true;
	}

	void Hide(){
		stop = false;
		renderer.enabled = false;
		animate = false;
	}
}
