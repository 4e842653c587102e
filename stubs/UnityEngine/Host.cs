// Stand-in for the Unity engine: the host's part, which Unity's player does and the game never calls.
// The example and the tests use it to load scene data, give input and run frames.
using System;
using System.Reflection;

namespace UnityEngine
{
  public static class Host
  {
    /// Runs one frame of dt seconds.
    public static void Step(float dt)
    {
      Engine.Step(dt);
    }

    /// Sets a serialized field by name, as a loaded scene would.
    public static void Set(object target, string field, object value)
    {
      FieldInfo f = Serialization.Find(target.GetType(), field);
      if(f == null)
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
      if(value != null && !f.FieldType.IsInstanceOfType(value))
      {
        MethodInfo op = f.FieldType.GetMethod("op_Implicit", new[] { value.GetType() });
        value = op != null ? op.Invoke(null, new[] { value }) : Convert.ChangeType(value, f.FieldType);
      }
      f.SetValue(target, value);
    }

    /// A prefab asset: it and what is placed under it take no messages and are found by no Find;
    /// its clones are live.
    public static GameObject Prefab(string name)
    {
      GameObject go = new GameObject(name);
      go.isPrefabRoot = true;
      return go;
    }

    public static void SetAxis(string name, float value)
    {
      Input.axes[name] = value;
    }

    public static void SetButton(string name, bool down)
    {
      if(down && !Input.held.Contains(name))
        Input.pressed.Add(name);
      if(down)
        Input.held.Add(name);
      else
        Input.held.Remove(name);
    }

    /// Gives SceneManager.LoadScene a scene: build makes its objects.
    public static void AddScene(string name, Action build)
    {
      Engine.scenes[name] = build;
    }

    public static void AddResource(string path, Object obj)
    {
      Resources.assets[path] = obj;
    }

    /// Runs the object's OnAudioFilterRead on a silent buffer of frames x channels and returns it.
    public static float[] FilterAudio(GameObject gameObject, int frames, int channels)
    {
      float[] data = new float[frames * channels];
      foreach(Component c in gameObject.components.ToArray())
        Engine.Send(c, "OnAudioFilterRead", data, channels);
      return data;
    }

    /// Destroys everything, so the next scene starts empty.
    public static void Clear()
    {
      Engine.Clear();
      Input.Clear();
      Physics.Clear();
      Resources.assets.Clear();
      Cursor.visible = true;
      Cursor.lockState = CursorLockMode.None;
    }
  }
}
