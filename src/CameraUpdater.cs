using UnityEngine;

/// <summary>
/// Base camera updater type. Implement these
/// classes and attach to a camera.
/// </summary>
public abstract class CameraUpdater : MonoBehaviour {
	/// <summary>
	/// Update the base position of the camera.
	/// </summary>
	/// <returns>The base position.</returns>
	/// <param name="P">Target position.</param>
	/// <param name="dt">Change in time.</param>
	public virtual Vector3 UpdateBasePos(Vector3 P, float dt) {
		// Default passes the position through unchanged; override only the phase needed.
		return P;
	}

	/// <summary>
	/// Updates the final position after validation.
	/// </summary>
	/// <returns>The final position.</returns>
	/// <param name="P">Target position.</param>
	/// <param name="dt">Change in time.</param>
	public virtual Vector3 UpdateFinalPos(Vector3 P, float dt) {
		// Runs after every updater's base pass.
		return P;
	}
}
