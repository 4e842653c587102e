using UnityEngine;

/// <summary>
/// Placeholder object for damage types.
/// </summary>
[PersistentScriptableObject]
public class DamageType : ScriptableObject {

}
