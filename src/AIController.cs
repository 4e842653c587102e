using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI controller.
/// </summary>
public class AIController : BaseController {
	[SerializeField]
	AISelector _start;

	/// <summary>
	/// Entity state.
	/// </summary>
	class EntState {
		public Entity ent;
		public AIState.StateInst state;

		public EntState(Entity ent, AIState.StateInst state) {
			this.ent = ent;
			SwitchState(state);
		}

		/// <summary>
		/// Switch the state to another state.
		/// </summary>
		/// <param name="nextState">Next state.</param>
		public void SwitchState(AIState.StateInst nextState) {
			var oldState = this.state;
			// Start receives the old state to hand over its firing pattern; the old state is
			// stopped after it, so Stop sees whether the next state kept that pattern.
			this.state = nextState;
			if(state != null) {
				state.Start(oldState);
			}
			if(oldState != null) {
				oldState.Stop(nextState);
			}
		}

		/// <summary>
		/// Update on a per frame basis.
		/// </summary>
		/// <returns><c>true</c>, if state should continue, <c>false</c> if state is done.</returns>
		/// <param name="owner">Owner controller.</param>
		/// <param name="dt">Time spent.</param>
		public bool Update(AIController owner, float dt) {
			if(ent == null || ent.IsDeadOrDying()) {
				return false;
			}

			// A false result from the state triggers a transition on the same frame.
			if(state.Update(dt)) {
				return true;
			}

			var nextState = owner.GetNextState(state);
			SwitchState(nextState);
			return (state != null);
		}
	}

	List<EntState> ents = new List<EntState>();

	EntState MakeNewEntState(Entity forEnt) {
		var state = AISelector.GetNext(_start, forEnt);
		if(state != null) {
			var inst = state.Create(forEnt, this);
			if(inst != null) {
				return new EntState(forEnt, inst);
			}
		}
		Debug.LogWarning("Couldn't start " + forEnt);
		return null;
	}

	AIState.StateInst GetNextState(AIState.StateInst prevState) {
		var next = prevState.GetNext();
		// With no next state configured, the machine restarts from the start selector.
		if(next == null) {
			next = AISelector.GetNext(_start, prevState.Entity);
		}

		if(next != null) {
			return next.Create(prevState.Entity, this);
		} else {
			return null;
		}
	}

	public override void ControlEntity(Entity ent) {
		var newState = MakeNewEntState(ent);
		if(newState != null) {
			// Freed slots are reused so Update can null entries in place without shifting the
			// list.
			int index = ents.IndexOf(null);
			if(index != -1) {
				ents[index] = newState;
			} else {
				ents.Add(newState);
			}
		}
		// Re-enabled here because Update turns the component off when the list is empty.
		this.enabled = true;
	}

	void Update() {
		// The list only shrinks to zero if no entity was ever added; finished entities leave null
		// slots, so the count stays above zero.
		if(ents.Count == 0) {
			this.enabled = false;
			return;
		}

		float dt = Time.deltaTime;
		// Iterated backwards; finished entities are nulled rather than removed.
		for(int i = ents.Count - 1; i >= 0; --i) {
			var e = ents[i];
			if(e == null) {
				continue;
			}
			if(!e.Update(this, dt)) {
				ents[i] = null;
			}
		}
	}
}
