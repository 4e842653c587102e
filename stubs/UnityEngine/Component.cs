// Stand-in for the Unity engine: components, behaviours, scripts, scriptable objects and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
  public class Component : Object
  {
    GameObject owner;
    internal bool awoken;
    internal bool started;

    internal void Attach(GameObject go) { owner = go; }

    public GameObject gameObject { get { return owner; } }
    public Transform transform { get { return owner.transform; } }

    public override string name
    {
      get { return !ReferenceEquals(owner, null) ? owner.name : base.name; }
      set { if(!ReferenceEquals(owner, null)) owner.name = value; else base.name = value; }
    }

    public T GetComponent<T>() { return owner.GetComponent<T>(); }
    public Component GetComponent(Type type) { return owner.GetComponent(type); }
    public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
    public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
      owner.SendMessage(methodName, value, options);
    }

    /// Whether the component takes part in the frame (Behaviour and the enabled parts override it).
    internal virtual bool IsOn { get { return true; } }
  }

  public class Behaviour : Component
  {
    [SerializeField] bool m_Enabled = true;

    public bool enabled
    {
      get { return m_Enabled; }
      set
      {
        if(value == m_Enabled)
          return;
        m_Enabled = value;
        if(awoken && !destroyed && gameObject.IsLive && gameObject.activeInHierarchy)
          Engine.Send(this, value ? "OnEnable" : "OnDisable");
      }
    }

    internal override bool IsOn { get { return m_Enabled; } }
  }

  public class MonoBehaviour : Behaviour
  {
    /// Runs the routine up to its first yield now; the rest follows as its yields ask.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
      // On an inactive object the routine silently never runs and a Coroutine is still returned,
      // whereas Unity logs an error and starts nothing.
      Coroutine c = new Coroutine(this, routine);
      Engine.Resume(c);
      return c;
    }
  }

  public sealed class Coroutine
  {
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator routine;
    internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
  }

  public class YieldInstruction { }

  public sealed class WaitForEndOfFrame : YieldInstruction { }

  public class ScriptableObject : Object
  {
    public static T CreateInstance<T>() where T : ScriptableObject
    {
      return (T)CreateInstance(typeof(T));
    }

    public static ScriptableObject CreateInstance(Type type)
    {
      ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
      Serialization.FillNulls(so);
      Engine.Register(so);
      Engine.Send(so, "Awake");
      Engine.Send(so, "OnEnable");
      return so;
    }
  }
}
