/*
 * Each LateUpdate runs every updater's base stage, then every final stage, in array order on the
 * camera's local position.
 */
using UnityEngine;

/// <summary>
/// Camera controller.
/// </summary>
public class BaseCamera : MonoBehaviour {
	[SerializeField]
	CameraUpdater[] _updaters;

	Vector3 TransformBase(Vector3 P, float dt) {
		for(int i = 0; i < _updaters.Length; ++i) {
			P = _updaters[i].UpdateBasePos(P, dt);
		}
		return P;
	}

	Vector3 TransformFinal(Vector3 P, float dt) {
		for(int i = 0; i < _updaters.Length; ++i) {
			P = _updaters[i].UpdateFinalPos(P, dt);
		}
		return P;
	}

	Vector3 lastOff;

	void LateUpdate() {
		float dt = Time.deltaTime;
		// Removing last frame's offset first keeps shake and other offsets from piling up across
		// frames.
		this.transform.localPosition -= lastOff;
		var C = this.transform.localPosition;
		C = TransformFinal(TransformBase(C, dt), dt);
		lastOff = C - this.transform.localPosition;
		this.transform.localPosition = C;
	}
}
