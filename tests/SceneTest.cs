using System;
using UnityEngine;
using Xunit;

// The stand-in engine is one global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for the tests: each starts from an empty scene and builds its objects the way a loaded
/// scene would (fields set before Awake, prefabs through Host.Prefab).
/// </summary>
public abstract class SceneTest : IDisposable
{
  protected SceneTest() { Host.Clear(); }
  public void Dispose() { Host.Clear(); }

  /// An inactive object; Activate it once its components and fields are in place.
  protected static GameObject Make(string name, Vector3 pos = default(Vector3), Transform parent = null)
  {
    return Level.Make(name, pos, parent);
  }

  protected static T Add<T>(GameObject go, params object[] fields) where T : Component
  {
    return Level.Add<T>(go, fields);
  }

  protected static void Set(object target, params object[] fields)
  {
    for(int i = 0; i < fields.Length; i += 2)
      Host.Set(target, (string)fields[i], fields[i + 1]);
  }

  /// A named asset with its fields set, as Unity loads it.
  protected static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
  {
    T a = ScriptableObject.CreateInstance<T>();
    a.name = name;
    Set(a, fields);
    return a;
  }

  protected static T Activate<T>(T c) where T : Component
  {
    c.gameObject.SetActive(true);
    return c;
  }

  protected static void Run(float seconds, float dt = 0.05f)
  {
    for(float t = 0; t < seconds - 1e-4f; t += dt)
      Host.Step(dt);
  }

  /// A quick effect prefab with one part.
  protected static QuickEffect Fx<T>(params object[] fields) where T : QuickEffectComp
  {
    GameObject go = Host.Prefab("Fx");
    QuickEffect fx = go.AddComponent<QuickEffect>();
    Add<T>(go, fields);
    return fx;
  }

  protected static Damage Dmg(float amount)
  {
    return new Damage(new[] { new Damage.Data(amount, null) });
  }
}
