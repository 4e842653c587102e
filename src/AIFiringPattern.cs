using UnityEngine;

/// <summary>
/// Common configurable firing pattern. Attach to enemy
/// prefab.
/// </summary>
public class AIFiringPattern : MonoBehaviour {
	[SerializeField]
	float _loopTime;

	[SerializeField]
	float _shootStart;

	[SerializeField]
	float _shootEnd;

	private StateInst DoCreate() {
		return new StateInst(this);
	}

	/// <summary>
	/// Gets the running pattern, reusing the previous one when it
	/// belongs to this type and no reset is requested.
	/// </summary>
	/// <returns>The running pattern.</returns>
	/// <param name="previous">Previous running pattern.</param>
	/// <param name="reset">If set to <c>true</c> always start a new pattern.</param>
	public StateInst GetNext(StateInst previous, bool reset) {
		if(previous == null) {
			return DoCreate();
		}
		// Reuse keeps the timer running across states that share this pattern, so firing is not
		// restarted on every state change.
		if(!reset && previous.Type == this) {
			return previous;
		}
		return DoCreate();
	}

	/// <summary>
	/// Base type config which can be used for
	/// states.
	/// </summary>
	public class StateInst {
		AIFiringPattern type;
		float loopTime;
		float shootTime;
		float shootEnd;
		float timer;
		bool isFiring;

		/// <summary>
		/// Instantiate a firing pattern.
		/// </summary>
		/// <param name="type">Type.</param>
		public StateInst(AIFiringPattern type) {
			this.type = type;
			this.loopTime = type._loopTime;
			this.shootTime = type._shootStart;
			this.shootEnd = type._shootEnd;
			this.timer = 0;
		}

		/// <summary>
		/// Gets the firing type.
		/// </summary>
		/// <value>The type.</value>
		public AIFiringPattern Type {
			get { return type; }
		}

		/// <summary>
		/// Stop the pattern on this entity.
		/// </summary>
		/// <param name="ent">Ent.</param>
		public void Stop(Entity ent) {
			if(isFiring) {
				isFiring = false;
				ent.StopFire();
			}
		}

		/// <summary>
		/// Whether this frame passed the time t: from the old timer up to the timer, and for a
		/// looping pattern that passed its loop time, also from zero up to the wrapped timer.
		/// </summary>
		bool Crossed(float oldTimer, float t) {
			return (oldTimer <= t && timer > t) || (loopTime > 0 && 0 <= t && t < timer - loopTime);
		}

		/// <summary>
		/// Update the in-progress state firing pattern.
		/// </summary>
		/// <returns><c>true</c>, if state should continue, <c>false</c> if state is done.</returns>
		/// <param name="ent">Ent.</param>
		/// <param name="dt">Time spent.</param>
		public bool Update(Entity ent, float dt) {
			float oldTimer = timer;
			timer += dt;
			// Fires once, on the frame the timer crosses shootStart; a timer starting exactly at
			// shootStart still fires because the check is inclusive on the old value.
			if(Crossed(oldTimer, shootTime)) {
				// A window with shootEnd at or before shootStart has no duration, so it becomes a
				// single shot instead of a start/stop pair.
				if(shootEnd <= shootTime) {
					ent.OneShotFire();
				} else {
					ent.StartFire();
					isFiring = true;
				}
			}
			if(isFiring && Crossed(oldTimer, shootEnd)) {
				isFiring = false;
				ent.StopFire();
			}
			// Looping patterns wrap the timer and never finish; e.g. loopTime 2, timer 2.3 becomes
			// 0.3, so the crossing checks fire again next cycle.
			if(loopTime > 0) {
				timer = Mathf.Repeat(timer, loopTime);
				return true;
			} else {
				// Non-looping patterns end once the timer passes the later of start and end.
				return (timer < Mathf.Max(shootTime, shootEnd));
			}
		}
	}
}
