using UnityEngine;

/// <summary>
/// AI finite state machine object.
/// </summary>
public abstract class AISelector : MonoBehaviour {
	/// <summary>
	/// Get the next selected state.
	/// </summary>
	/// <returns>The next state.</returns>
	/// <param name="ent">Entity.</param>
	protected abstract AISelector GetNextState(Entity ent);

	/// <summary>
	/// Resolves the active state for the given selector.
	/// </summary>
	/// <returns>The next.</returns>
	/// <param name="selector">Selector.</param>
	/// <param name="ent">Target entity.</param>
	public static AIState GetNext(AISelector selector, Entity ent) {
		// Walks plain selectors until it reaches a state; returns null if the chain ends in null.
		// A selector loop with no state never ends.
		while(!(selector is AIState) && selector != null) {
			selector = selector.GetNextState(ent);
		}
		return selector as AIState;
	}
}
