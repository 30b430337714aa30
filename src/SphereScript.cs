/*
 * Spins its object one degree about the Y axis each frame.
 */
using UnityEngine;

public class SphereScript : MonoBehaviour {
	void Update () {
		transform.Rotate (0, 1, 0);
	}
}
