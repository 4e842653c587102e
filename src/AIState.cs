using UnityEngine;

/// <summary>
/// Base state for AI finite state machine.
/// </summary>
public abstract class AIState : AISelector {
	[SerializeField]
	AISelector _next;

	[SerializeField]
	AIFiringPattern _firingPattern;

	[SerializeField]
	bool _resetPattern;

	/// <summary>
	/// Running instance of state.
	/// </summary>
	public abstract class StateInst {
		Entity ent;
		AIState baseState;
		AIFiringPattern.StateInst firingPattern;

		protected StateInst(Entity ent, AIState state) {
			this.ent = ent;
			this.baseState = state;
		}

		/// <summary>
		/// Gets the entity that the state is being run on.
		/// </summary>
		/// <value>The entity.</value>
		public Entity Entity {
			get { return ent; }
		}

		/// <summary>
		/// Perform actual update.
		/// </summary>
		/// <param name="dt">Time passed.</param>
		protected abstract bool DoUpdate(float dt);

		/// <summary>
		/// Update the state.
		/// </summary>
		/// <returns><c>true</c>, if this state remains active, <c>false</c> if
		/// go to the next state.</returns>
		/// <param name="dt">Time passed</param>
		public bool Update(float dt) {
			// A finished firing pattern is dropped, but the state keeps running on its own timer.
			if(firingPattern != null && !firingPattern.Update(ent, dt)) {
				firingPattern = null;
			}
			return DoUpdate(dt);
		}

		/// <summary>
		/// Extra callback for starting.
		/// </summary>
		/// <param name="previous">Previous state.</param>
		protected virtual void DoStart(StateInst previous) {

		}

		/// <summary>
		/// Initial state configuration.
		/// </summary>
		/// <param name="previous">Previous instance.</param>
		public void Start(StateInst previous) {
			// Must run before DoStart so subclasses see the inherited or new pattern.
			this.firingPattern = GetFiringPattern(baseState, previous);
			DoStart(previous);
		}

		/// <summary>
		/// Additinal callback for stopping this state.
		/// </summary>
		/// <param name="next">Next selected state.</param>
		protected virtual void DoStop(StateInst next) {

		}

		/// <summary>
		/// Shut down this state.
		/// </summary>
		/// <param name="next">Next state which is starting.</param>
		public void Stop(StateInst next) {
			if(firingPattern != null) {
				// Firing is left running only when the next state reuses the very same pattern
				// instance.
				if(next == null || next.firingPattern != firingPattern) {
					firingPattern.Stop(this.Entity);
				}
			}
			DoStop(next);
		}

		/// <summary>
		/// Pushes the next state.
		/// </summary>
		/// <value>The new next state.</value>
		protected AISelector PushedNext { get; set; }

		/// <summary>
		/// Gets the result of this state.
		/// </summary>
		/// <returns>The next state.</returns>
		public AIState GetNext() {
			// A pushed selector overrides the configured next state.
			var next = PushedNext;
			if(next == null) {
				next = baseState._next;
			}
			return AISelector.GetNext(next, ent);
		}

		/// <summary>
		/// Get the running state given the state and previous state.
		/// </summary>
		/// <returns>The firing pattern.</returns>
		/// <param name="state">State.</param>
		/// <param name="prev">Previous instance.</param>
		private static AIFiringPattern.StateInst GetFiringPattern(AIState state,
			StateInst prev) {
			var firingPattern = state._firingPattern;
			if(firingPattern != null) {
				// The previous pattern is offered for reuse; GetNext decides by type and the reset
				// flag.
				var prevFire = (prev != null) ? prev.firingPattern : null;
				return firingPattern.GetNext(prevFire, state._resetPattern);
			}
			return null;
		}
	}

	/// <summary>
	/// Get the current running state for AI.
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="ent">Entity owning the state machine.</param>
	/// <param name="owner">Controller managing this machine.</param>
	public abstract StateInst Create(Entity ent, AIController owner);

	protected override AISelector GetNextState(Entity ent) {
		return AISelector.GetNext(_next, ent);
	}
}
