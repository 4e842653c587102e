using UnityEngine;

/// <summary>
/// Simple script which causes object to face camera.
/// </summary>
public class Billboard : MonoBehaviour {
	[SerializeField]
	bool _flip;

	[SerializeField]
	Vector3 _vector = Vector3.up;

	void OnWillRenderObject() {
		var cam = Camera.current;
		var camT = cam.transform;

		var rot = camT.rotation;
		var dir = rot * Vector3.forward;
		// Zeroes the direction along the locked axis (up by default), so the object only yaws
		// toward the camera.
		dir = Vector3.Scale(dir, Vector3.one - _vector);
		if(_flip) {
			dir = -dir;
		}
		this.transform.LookAt(this.transform.position + dir);
	}
}
