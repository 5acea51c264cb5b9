/*
 * Puts each listed icon at its viewport point on the GUI camera plus LocalDelta.
 */
using UnityEngine;

public class IconGlueMaster : MonoBehaviour {
	public Camera GUICamera;
	public IconGlue[] Icons;

	public void UpdatePositions(){
		foreach(IconGlue g in Icons)
			g.transform.position = GUICamera.ViewportToWorldPoint(g.Viewport) + g.LocalDelta;
	}
}
