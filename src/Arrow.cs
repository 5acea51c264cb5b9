/*
 * Flies the arrow in frame steps. Shoot stores the start and target points and turns on the trail.
 * Update then moves the arrow along the straight line between them, lifted by the Height curve,
 * while wind pushes the target sideways. On arrival it plays a sound, shrinks the arrow and passes
 * the final target to GameMaster for scoring.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	public AnimationCurve Height;
	public TrailRenderer Trail;
	bool shoot;
	Vector3 P0;
	Vector3 P1;
	float shoot_timer;
	
	float height_weight;
	
	float wind_speed;
	float wind_weight;

	Vector3 org_scale;

	void Awake(){
		org_scale = transform.localScale;
	}

	// Use this for initialization
	void Start () {
		height_weight = Random.Range(0.3f,0.6f);
		wind_weight = Random.Range(0.80f,1f);
	}

	public void Reset(){
		transform.localScale = org_scale;
		Trail.enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if(shoot){
			Vector3 val = Vector3.Lerp(P0, P1, shoot_timer);
			val.y += Height.Evaluate(shoot_timer)*height_weight;
			transform.position = val;
			
			// The step is per frame, not per second, so a flight from 0 to 1.0 takes about 34
			// frames whatever the frame rate.
			shoot_timer += 0.03f;

			if(shoot_timer>=0.20f && shoot_timer<0.8f){
				wind_speed += WindIndicator.instance.UnitWindSpeed()*0.007f*wind_weight;
				wind_speed = Mathf.Clamp(wind_speed, -0.015f, 0.015f);
			}

			P1.x += wind_speed;

			if(shoot_timer>=1.0f){
				shoot = false;
				audio.Play();
				transform.position = P1;
				transform.localScale = Vector3.one * 0.6f;
				GameMaster.instance.CheckScore(P1);
			}
		}
	}

	public void Shoot(Vector3 target){
		shoot = true;
		P0 = transform.position;
		P1 = target;
		shoot_timer = 0f;
		wind_speed = 0f;

		Trail.enabled = true;
	}


}
