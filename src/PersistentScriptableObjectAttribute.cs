using System;

/// <summary>
/// Marks a scriptable object type as persistent.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class PersistentScriptableObjectAttribute : Attribute {

}
