using UnityEngine;

/// <summary>
/// Type of AI selection state machine.
/// </summary>
public class AIRandomSelector : AISelector {
	[SerializeField]
	AISelector[] _result;

	protected override AISelector GetNextState(Entity ent) {
		// Uniform pick; an empty array throws.
		return _result[Random.Range(0, _result.Length)];
	}
}
