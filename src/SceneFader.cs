/*
 * Raises the renderer's alpha by 1/20 a frame, from .05 at FadeIn to 1 nineteen frames later.
 */
using UnityEngine;
using System.Collections;

public class SceneFader : MonoBehaviour {

	public void FadeIn(){
		StartCoroutine(Fade());
	}

	IEnumerator Fade(){
		for(int i = 1; i<=20; i++){
			Color c = renderer.material.color; c.a = i/20f; renderer.material.color = c;
			yield return null;
		}
	}
}
