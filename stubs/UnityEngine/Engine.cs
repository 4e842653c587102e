// Stand-in for the Unity engine: the player loop. Keeps the live objects, sends the messages in
// Unity's order, runs coroutines, destroys at the end of the frame and loads scenes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  internal static class Engine
  {
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Component> comps = new List<Component>();
    static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
    static readonly List<Object> pendingDestroy = new List<Object>();
    static List<Coroutine> nextFrame = new List<Coroutine>();
    static List<Coroutine> endOfFrame = new List<Coroutine>();
    static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
    internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static string activeScene = "";
    internal static string pendingScene;

    internal static void Register(GameObject go) { objects.Add(go); }
    internal static void Register(Component c) { comps.Add(c); }
    internal static void Register(ScriptableObject so) { assets.Add(so); }

    /// The message method by name: one taking the arguments given, else one taking none.
    static MethodInfo FindMethod(Type type, string name, int argc)
    {
      Tuple<Type, string> key = Tuple.Create(type, name + "/" + argc);
      MethodInfo m;
      if(methods.TryGetValue(key, out m))
        return m;
      MethodInfo none = null;
      for(Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
      {
        foreach(MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          if(mi.Name != name || mi.IsAbstract || mi.ContainsGenericParameters)
            continue;
          int n = mi.GetParameters().Length;
          if(n == argc)
          {
            m = mi;
            break;
          }
          if(n == 0 && none == null)
            none = mi;
        }
      }
      m = m ?? none;
      methods[key] = m;
      return m;
    }

    /// Calls the named message on target if it has one; exceptions are logged as Unity does.
    internal static bool Send(Object target, string name, params object[] args)
    {
      MethodInfo m = FindMethod(target.GetType(), name, args.Length);
      if(m == null)
        return false;
      try
      {
        m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
      }
      catch(TargetInvocationException e)
      {
        Debug.LogException(e.InnerException);
      }
      return true;
    }

    internal static bool Running(Component c)
    {
      return !c.destroyed && c.awoken && c.IsOn && c.gameObject.IsLive && c.gameObject.activeInHierarchy;
    }

    /// Awake once, then OnEnable when the component is on.
    internal static void Wake(Component c)
    {
      if(!c.awoken)
      {
        c.awoken = true;
        Send(c, "Awake");
      }
      if(!c.destroyed && c.IsOn && c.gameObject.activeInHierarchy)
        Send(c, "OnEnable");
    }

    internal static void Activate(GameObject go)
    {
      if(!go.activeInHierarchy)
        return;
      foreach(Component c in go.components.ToArray())
        if(!c.destroyed && !(c is Transform))
          Wake(c);
      foreach(Transform child in go.transform.children.ToArray())
        Activate(child.gameObject);
    }

    internal static void Deactivate(GameObject go)
    {
      foreach(Component c in go.components.ToArray())
        if(c.awoken && !c.destroyed && c.IsOn)
          Send(c, "OnDisable");
      foreach(Transform child in go.transform.children.ToArray())
        if(child.gameObject.activeSelf)
          Deactivate(child.gameObject);
    }

    internal static IEnumerable<Object> FindAll(Type type)
    {
      if(typeof(ScriptableObject).IsAssignableFrom(type))
      {
        foreach(ScriptableObject so in assets.ToArray())
          if(!so.destroyed && type.IsInstanceOfType(so))
            yield return so;
        yield break;
      }
      if(type == typeof(GameObject))
      {
        foreach(GameObject go in objects.ToArray())
          if(go.IsLive && go.activeInHierarchy)
            yield return go;
        yield break;
      }
      foreach(Component c in comps.ToArray())
        if(!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.IsLive && c.gameObject.activeInHierarchy)
          yield return c;
    }

    internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
    {
      ScriptableObject so = original as ScriptableObject;
      if(so != null)
      {
        ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
        Serialization.CopyFields(so, copy, new Dictionary<Object, Object>());
        copy.name = so.name + "(Clone)";
        Register(copy);
        Send(copy, "Awake");
        Send(copy, "OnEnable");
        return copy;
      }
      GameObject src = original as GameObject ?? ((Component)original).gameObject;
      Dictionary<Object, Object> map = new Dictionary<Object, Object>();
      List<Component> pairs = new List<Component>();
      GameObject dst = CloneTree(src, null, map, pairs);
      foreach(Component c in pairs)
        Serialization.CopyFields(c, map[c], map);
      dst.name = src.name + "(Clone)";
      if(pos.HasValue)
        dst.transform.localPos = pos.Value;
      if(rot.HasValue)
        dst.transform.localRot = rot.Value;
      if(dst.IsLive && dst.activeInHierarchy)
        Activate(dst);
      return map[original];
    }

    static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
    {
      GameObject go = new GameObject(src.name);
      go.layer = src.layer;
      go.activeSelfFlag = src.activeSelfFlag;
      Transform tf = go.transform;
      if(parent != null)
        tf.SetParent(parent, false);
      tf.localPos = src.transform.localPos;
      tf.localRot = src.transform.localRot;
      tf.localScl = src.transform.localScl;
      map[src] = go;
      map[src.transform] = tf;
      foreach(Component c in src.components)
      {
        if(c is Transform || c.destroyed)
          continue;
        Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
        copy.Attach(go);
        go.components.Add(copy);
        Register(copy);
        map[c] = copy;
        pairs.Add(c);
      }
      foreach(Transform child in src.transform.children)
        CloneTree(child.gameObject, tf, map, pairs);
      return go;
    }

    internal static void QueueDestroy(Object obj)
    {
      if(obj && !pendingDestroy.Contains(obj))
        pendingDestroy.Add(obj);
    }

    internal static void DestroyNow(Object obj)
    {
      if(ReferenceEquals(obj, null) || obj.destroyed)
        return;
      GameObject go = obj as GameObject;
      if(go != null)
      {
        go.transform.SetParent(null, false);
        DestroyTree(go, go.IsLive && go.activeInHierarchy);
        return;
      }
      Component c = obj as Component;
      if(c != null)
      {
        // Destroying a Transform is silently ignored; Unity logs an error instead.
        if(c is Transform)
          return;
        EndComponent(c, c.gameObject.IsLive && c.gameObject.activeInHierarchy);
        c.gameObject.components.Remove(c);
        return;
      }
      if(obj is ScriptableObject)
      {
        Send(obj, "OnDisable");
        Send(obj, "OnDestroy");
        assets.Remove((ScriptableObject)obj);
      }
      obj.destroyed = true;
    }

    static void EndComponent(Component c, bool active)
    {
      if(c.awoken)
      {
        if(active && c.IsOn)
          Send(c, "OnDisable");
        Send(c, "OnDestroy");
      }
      c.destroyed = true;
      comps.Remove(c);
    }

    static void DestroyTree(GameObject go, bool active)
    {
      foreach(Component c in go.components.ToArray())
        if(!c.destroyed && !(c is Transform))
          EndComponent(c, active);
      foreach(Transform child in go.transform.children.ToArray())
        DestroyTree(child.gameObject, active && child.gameObject.activeSelf);
      go.transform.destroyed = true;
      comps.Remove(go.transform);
      go.destroyed = true;
      objects.Remove(go);
    }

    internal static void ProcessDestroys()
    {
      while(pendingDestroy.Count > 0)
      {
        Object o = pendingDestroy[0];
        pendingDestroy.RemoveAt(0);
        DestroyNow(o);
      }
    }

    internal static void Resume(Coroutine co)
    {
      MonoBehaviour owner = co.owner;
      if(!owner || !owner.gameObject.activeInHierarchy)
        return;
      bool more;
      try
      {
        more = co.routine.MoveNext();
      }
      catch(Exception e)
      {
        Debug.LogException(e);
        return;
      }
      // Any yielded value other than WaitForEndOfFrame waits exactly one frame, so WaitForSeconds
      // or a nested coroutine does not wait as it would in Unity.
      if(more)
        (co.routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add(co);
    }

    static void ResumeAll(ref List<Coroutine> list)
    {
      List<Coroutine> run = list;
      list = new List<Coroutine>();
      foreach(Coroutine co in run)
        Resume(co);
    }

    static void SendToRunning(string message, bool start)
    {
      foreach(Component c in comps.ToArray())
      {
        if(!Running(c) || c is Transform)
          continue;
        if(start)
        {
          if(c.started)
            continue;
          c.started = true;
        }
        else if(!c.started)
          continue;
        Send(c, message);
      }
    }

    /// One frame: Start, triggers, Update, coroutines, LateUpdate, rendering, end of frame,
    /// destroys, then a requested scene load.
    internal static void Step(float dt)
    {
      Time.deltaTime = dt;
      Time.time += dt;
      Time.frameCount++;
      List<Coroutine> due = nextFrame;
      nextFrame = new List<Coroutine>();
      SendToRunning("Start", true);
      // No FixedUpdate is sent, unlike Unity, which runs it on a fixed timestep before Update.
      Physics.UpdateTriggers();
      SendToRunning("Update", false);
      ResumeAll(ref due);
      SendToRunning("LateUpdate", false);
      Render();
      ResumeAll(ref endOfFrame);
      Input.EndFrame();
      // Destroys happen after rendering and end-of-frame coroutines, whereas Unity destroys
      // objects after the Update loop and before rendering.
      ProcessDestroys();
      if(pendingScene != null)
        LoadNow();
    }

    static void Render()
    {
      foreach(Component cam in comps.ToArray())
      {
        if(!(cam is Camera) || !Running(cam))
          continue;
        Camera.current = (Camera)cam;
        foreach(Component r in comps.ToArray())
        {
          // Every live renderer gets OnWillRenderObject for every running camera, with no
          // visibility check, whereas Unity calls it only when the object is visible to that
          // camera.
          if(r is Renderer && !r.destroyed && r.IsOn && r.gameObject.IsLive && r.gameObject.activeInHierarchy)
            foreach(Component c in r.gameObject.components.ToArray())
              if(Running(c))
                Send(c, "OnWillRenderObject");
        }
      }
      Camera.current = null;
    }

    static void LoadNow()
    {
      string name = pendingScene;
      pendingScene = null;
      Action build;
      if(!scenes.TryGetValue(name, out build))
      {
        Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build");
        return;
      }
      foreach(GameObject go in objects.ToArray())
        if(go.IsLive && go.transform.parent == null && !go.keepOnLoad)
          DestroyNow(go);
      ProcessDestroys();
      // Coroutines on objects kept across the load are dropped too, whereas in Unity they keep
      // running.
      nextFrame.Clear();
      endOfFrame.Clear();
      activeScene = name;
      build();
    }

    internal static void Clear()
    {
      // OnDestroy handlers may make objects again, so destroying repeats until none is left.
      for(int pass = 0; pass < 5 && (objects.Count > 0 || assets.Count > 0); pass++)
      {
        ProcessDestroys();
        foreach(GameObject go in objects.ToArray())
          if(go.transform.parent == null)
            DestroyNow(go);
        foreach(ScriptableObject so in assets.ToArray())
          DestroyNow(so);
      }
      objects.Clear();
      comps.Clear();
      assets.Clear();
      pendingDestroy.Clear();
      nextFrame.Clear();
      endOfFrame.Clear();
      scenes.Clear();
      activeScene = "";
      pendingScene = null;
      Time.deltaTime = 0;
      Time.time = 0;
      Time.frameCount = 0;
      Camera.current = null;
    }
  }
}
