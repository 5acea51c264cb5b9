/*
 * Drives particles by hand instead of using the emitter's own simulation. Generate adds one
 * particle at P1 with full energy. Each Update eases every particle from P1 toward P2, lowers its
 * energy, and sets its size and spin from the curves. It then drops spent particles, telling
 * GameMaster the mode for each one, and writes the list back to the emitter.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomParticles : MonoBehaviour {
	public AnimationCurve Size;
	public AnimationCurve Rotation;
	
	ParticleEmitter particle_emitter;
	ParticleRenderer particle_renderer;	

	List<Particle> particles = new List<Particle>();

	public Vector3 P1;
	public Vector3 P2;

	public int mode;

	// Use this for initialization
	void Start () {
		particle_renderer = GetComponent<ParticleRenderer>();
		particle_emitter = GetComponent<ParticleEmitter>();
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i!=particles.Count; i++){
			Particle p = particles[i];
			p.position = Vector3.Lerp(P1,P2, easing_function((1f-p.energy)) );
			// angularVelocity is used as the energy drop per frame, so at 0.03 a particle falls to
			// the 0.1 cutoff after about 30 frames.
			p.energy -= p.angularVelocity;
			p.size = Size.Evaluate(1-p.energy);
			p.rotation += Rotation.Evaluate(1-p.energy)*10;
			particles[i] = p;
		}
		// Removal runs backward so RemoveAt never shifts a particle that has not been checked yet.
		if(particles.Count>0)
		for(int i = particles.Count-1; i>=0; i--){
			if(particles[i].energy<=0.1f) {
				particles.RemoveAt(i);
				GameMaster.instance.onCustomParticleFinish(mode);
			}
		}

		if(particles.Count>0)
			particle_emitter.particles = particles.ToArray();
		else
			particle_emitter.particles = null;
	}

	[ContextMenu("Spawn")]
	public void Generate(){
		Particle np;

		np = new Particle ();
		np.energy = 1.0f;
		np.rotation = Random.value * 200f;
		np.size = 1;
		np.color = Color.white;
		np.angularVelocity = Random.Range(0.030f, 0.030f);
		np.position = P1;
		particles.Add (np);
	}
	
	float easing_function(float t){
		t = Mathf.Clamp01(t);
		float b = 0f;
		float c = 1f;
		float d = 100f;
		t *= d;
		t /= d;
		float ts = t*t;  
		float tc = ts*t;
		// Computes 6t^5 - 15t^4 + 10t^3, which maps 0 to 0 and 1 to 1 with zero slope at both
		// ends. Multiplying and then dividing by d leaves t unchanged.
		return b+c*(6*tc*ts + -15*ts*ts + 10*tc);
	}

	void OnDrawGizmosSelected(){
		Gizmos.DrawLine(transform.position+P1,transform.position+P2);
	}
}
