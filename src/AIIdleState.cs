/*
 * Idle AI state that gives no move order: each frame the entity turns toward the entity on the
 * follower tag named by _targetTag, and the state ends once a randomly drawn time runs down.
 */
using UnityEngine;

/// <summary>
/// Standard mob idle behavior.
/// </summary>
public class AIIdleState : AIState {
	[SerializeField]
	Range _time;

	[SerializeField]
	string _startAnim;

	[SerializeField]
	string _namedStartEffect;

	[SerializeField]
	string _targetTag = "player";

	public override AIState.StateInst Create(Entity ent, AIController owner) {
		return new State(ent, this);
	}

	private class State : StateInst {
		float timer;
		string targetTag;
		Entity target;

		public State(Entity ent, AIIdleState state) : base(ent, state) {
			this.timer = state._time.randomValue;
			if(!string.IsNullOrEmpty(state._startAnim)) {
				ent.PlayAnim(state._startAnim);
			}
			if(!string.IsNullOrEmpty(state._namedStartEffect)) {
				ent.PlayNamedEffect(state._namedStartEffect);
			}
			this.targetTag = state._targetTag;
		}

		Entity Target {
			get {
				// The lookup repeats every frame while nothing is cached, including after a cached
				// target has been destroyed.
				if(target == null) {
					var tag = FollowerTag.GetTagByName(targetTag);
					if(tag != null) {
						target = tag.GetComponent<Entity>();
					}
				}
				return target;
			}
		}

		protected override bool DoUpdate(float dt) {
			var target = Target;
			if(target != null) {
				Entity.TurnTo(target.WorldPos);
			}
			this.timer -= dt;
			// For example, with 1.5 s drawn and 0.5 s frames, the third update returns false.
			return (this.timer > 0);
		}
	}
}
