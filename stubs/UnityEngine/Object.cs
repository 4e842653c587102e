// Stand-in for the Unity engine: base object with Unity's null rules, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SerializeField : Attribute { }

  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

  public class Object
  {
    string objectName = "";
    internal bool destroyed;

    public virtual string name
    {
      get { return objectName; }
      set { objectName = value ?? ""; }
    }

    /// A destroyed object compares equal to null, as in Unity.
    static bool IsNull(Object o)
    {
      return ReferenceEquals(o, null) || o.destroyed;
    }

    public static bool operator ==(Object a, Object b)
    {
      bool an = IsNull(a), bn = IsNull(b);
      if(an || bn)
        return an && bn;
      return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) { return !(a == b); }

    public static implicit operator bool(Object o) { return !IsNull(o); }

    public override bool Equals(object other) { return ReferenceEquals(this, other); }
    public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
    public override string ToString() { return name + " (" + GetType().FullName + ")"; }

    public static T Instantiate<T>(T original) where T : Object
    {
      return (T)Engine.Clone(original, null, null);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      return (T)Engine.Clone(original, position, rotation);
    }

    /// Takes effect at the end of the frame.
    public static void Destroy(Object obj)
    {
      Engine.QueueDestroy(obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
      GameObject go = target as GameObject ?? (target as Component)?.gameObject;
      if(go != null)
        go.transform.root.gameObject.keepOnLoad = true;
    }

    public static Object FindObjectOfType(Type type)
    {
      foreach(Object o in Engine.FindAll(type))
        return o;
      return null;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
      return (T)FindObjectOfType(typeof(T));
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
      List<T> res = new List<T>();
      foreach(Object o in Engine.FindAll(typeof(T)))
        res.Add((T)o);
      return res.ToArray();
    }
  }
}
