using UnityEngine;

/// <summary>
/// AI Controller base type.
/// </summary>
public abstract class BaseController : MonoBehaviour {
	/// <summary>
	/// When taking control of an entity.
	/// </summary>
	/// <param name="ent">Entity.</param>
	public abstract void ControlEntity(Entity ent);
}
