// Stand-in for the Unity engine: game object holding components in a transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    internal bool activeSelfFlag = true;
    internal bool keepOnLoad;
    internal bool isPrefabRoot;
    Transform tf;

    public GameObject(string name)
    {
      this.name = name;
      tf = new Transform();
      tf.Attach(this);
      components.Add(tf);
      Engine.Register(this);
    }

    public Transform transform { get { return tf; } }
    public int layer { get; set; }
    public bool activeSelf { get { return activeSelfFlag; } }

    public bool activeInHierarchy
    {
      get { return activeSelfFlag && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
    }

    /// A prefab asset and everything under it takes no messages and is found by no Find.
    internal bool IsAsset { get { return tf.root.gameObject.isPrefabRoot; } }
    internal bool IsLive { get { return !destroyed && !IsAsset; } }

    public void SetActive(bool value)
    {
      if(value == activeSelfFlag)
        return;
      bool was = activeInHierarchy;
      activeSelfFlag = value;
      if(IsLive && was != activeInHierarchy)
      {
        if(value)
          Engine.Activate(this);
        else
          Engine.Deactivate(this);
      }
    }

    public T AddComponent<T>() where T : Component
    {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type)
    {
      Component c = (Component)Activator.CreateInstance(type, true);
      Serialization.FillNulls(c);
      c.Attach(this);
      components.Add(c);
      Engine.Register(c);
      if(IsLive && activeInHierarchy)
        Engine.Wake(c);
      return c;
    }

    public T GetComponent<T>()
    {
      return (T)(object)GetComponent(typeof(T));
    }

    public Component GetComponent(Type type)
    {
      foreach(Component c in components)
        if(!c.destroyed && type.IsInstanceOfType(c))
          return c;
      return null;
    }

    public T[] GetComponents<T>()
    {
      List<T> res = new List<T>();
      foreach(Component c in components)
        if(!c.destroyed && c is T)
          res.Add((T)(object)c);
      return res.ToArray();
    }

    public T GetComponentInChildren<T>()
    {
      return (T)(object)GetComponentInChildren(typeof(T));
    }

    public Component GetComponentInChildren(Type type)
    {
      Component[] all = GetComponentsInChildren(type, false);
      return all.Length > 0 ? all[0] : null;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
      Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
      T[] res = new T[all.Length];
      for(int i = 0; i < all.Length; i++)
        res[i] = (T)(object)all[i];
      return res;
    }

    public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
    {
      List<Component> res = new List<Component>();
      Collect(this, type, includeInactive, res);
      return res.ToArray();
    }

    static void Collect(GameObject go, Type type, bool includeInactive, List<Component> res)
    {
      if(!includeInactive && !go.activeInHierarchy)
        return;
      foreach(Component c in go.components)
        if(!c.destroyed && type.IsInstanceOfType(c))
          res.Add(c);
      foreach(Transform child in go.transform.children)
        Collect(child.gameObject, type, includeInactive, res);
    }

    /// Calls the named method on every component of this object, enabled or not.
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
      // Unity sends no message to an inactive object; this stub calls the components whatever the
      // object's state.
      bool found = false;
      foreach(Component c in components.ToArray())
        found |= Engine.Send(c, methodName, value);
      if(!found && options == SendMessageOptions.RequireReceiver)
        Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
    }
  }
}
