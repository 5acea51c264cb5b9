using UnityEngine;

/// <summary>
/// Moved only by IconGlueMaster.UpdatePositions, never by itself.
/// </summary>
public class IconGlue : MonoBehaviour {
	// where it sticks on the GUI camera
	public Vector3 Viewport;
	// world units from there
	public Vector3 LocalDelta;
}
