/*
 * Selector that yields _pass when the tagged object is strictly within _range and, if _checkLine
 * is set, seen by a raycast. Otherwise, including when no tagged object exists, it yields _fail.
 */
using UnityEngine;

/// <summary>
/// Selection state based on whether target enemies are nearby.
/// </summary>
public class AIRangeSelector : AISelector {
	[SerializeField]
	AISelector _pass;

	[SerializeField]
	AISelector _fail;

	[SerializeField]
	bool _checkLine;

	[SerializeField]
	string _tag = "player";

	[SerializeField]
	float _range = 10.0f;

	[SerializeField]
	LayerMask _traceLayer;

	bool CheckTrace(Vector3 P0, Vector3 D, Transform target) {
		RaycastHit hit;
		if(Physics.Raycast(P0, D.normalized,
			out hit, _range, _traceLayer)) {
			// Only a direct hit on the target's transform counts, so any other collider on
			// _traceLayer in between blocks the check.
			if(hit.transform == target) {
				return true;
			}
		}
		return false;
	}

	protected override AISelector GetNextState(Entity ent) {
		var target = FollowerTag.GetTagByName(_tag);
		if(target != null) {
			var P0 = ent.WorldPos;
			var D = target.transform.position - P0;
			if(D.sqrMagnitude < _range * _range) {
				if(!_checkLine || CheckTrace(P0, D, target.transform)) {
					return _pass;
				}	
			}
		}
		return _fail;
	}
}
