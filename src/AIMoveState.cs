/*
 * Move state that steers the entity each frame for a randomly drawn time. The direction is built
 * from _vector in one of three frames: the entity's facing at entry, the world axes, or toward a
 * tagged target. The entity also keeps facing that target whenever it is found.
 */
using UnityEngine;

/// <summary>
/// Basic wandering move state for AI.
/// </summary>
public class AIMoveState : AIState {
	[SerializeField]
	Range _moveTime;

	[SerializeField]
	string _startAnim;

	[SerializeField]
	string _namedStartEffect;

	[SerializeField]
	MoveMode _mode = MoveMode.TargetVector;

	[SerializeField]
	string _target = "player";

	[SerializeField]
	Vector2 _vector = Vector2.right;

	public enum MoveMode {
		LocalVector,
		WorldVector,
		TargetVector,
	}

	public override AIState.StateInst Create(Entity ent, AIController owner) {
		return new State(ent, this);
	}

	private class State : StateInst {
		float timer;
		string targetTag;
		Entity target;
		MoveMode mode;
		Vector2 vector;
		Vector3 startX;
		Vector3 startY;

		public State(Entity ent, AIMoveState state) : base(ent, state) {
			timer = state._moveTime.randomValue;
			mode = state._mode;
			vector = state._vector;
			// These are captured once, so LocalVector moves relative to the facing at entry, not
			// the current facing.
			startX = ent.ForwardVector;
			startY = ent.RightVector;
			this.targetTag = state._target;
			if(!string.IsNullOrEmpty(state._startAnim)) {
				ent.PlayAnim(state._startAnim);
			}
			if(!string.IsNullOrEmpty(state._namedStartEffect)) {
				ent.PlayNamedEffect(state._namedStartEffect);
			}
		}

		Entity Target {
			get {
				if(target == null) {
					var tag = FollowerTag.GetTagByName(targetTag);
					if(tag != null) {
						target = tag.GetComponent<Entity>();
					}
				}
				return target;
			}
		}

		Vector3 GetMoveDir() {
			if(mode == MoveMode.WorldVector) {
				return Vector3.forward * vector.x + Vector3.right * vector.y;
			} else if(mode == MoveMode.TargetVector) {
				var target = Target;
				if(target != null) {
					var toTarget = target.WorldPos - Entity.WorldPos;
					toTarget.y = 0;
					// The flattened target direction crossed with up gives its left side: a target
					// straight ahead on +z gives side -x, so a positive vector.y strafes left.
					var side = Vector3.Cross(toTarget, Vector3.up);
					return toTarget.normalized * vector.x + side.normalized * vector.y;
				}
			}
			// Fallback for LocalVector, and for TargetVector when no target is found.
			return startX * vector.x + startY * vector.y;
		}

		protected override bool DoUpdate(float dt) {
			var moveDir = GetMoveDir();
			// Only the direction is passed on, so the length of _vector is dropped.
			Entity.Move(moveDir.normalized, true);
			if(!string.IsNullOrEmpty(targetTag) && Target != null) {
				Entity.TurnTo(Target.transform.position);
			}

			this.timer -= dt;
			return (this.timer > 0);
		}
	}
}
