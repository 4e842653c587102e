using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SystemTests : SceneTest
{
  /// Local timers count down by frame time until done; a destroyed timer stops counting.
  [Fact]
  public void LocalTimersCountDown()
  {
    TimerOwner.Timer t = TimerOwner.Locals.MakeTimer(0.5f);
    TimerOwner.Timer gone = TimerOwner.Locals.MakeTimer(0.5f);
    gone.Destroy();
    Run(0.4f);
    Assert.False(t.IsDone);
    Run(0.2f);
    Assert.True(t.IsDone);
    Assert.False(gone.IsDone);
  }

  /// An existing object is reused; free system objects go with a scene load, others and the shared prefab copy stay.
  [Fact]
  public void SystemObjectsAcrossLoads()
  {
    Host.AddScene("Next", () => { });
    FollowerTag own = Activate(Make("Own").AddComponent<FollowerTag>());
    Assert.Same(own, SystemRoot.FindOrMakeSystemObject<FollowerTag>("Tag"));
    TimerOwner free = SystemRoot.FindOrMakeSystemObject<TimerOwner>("Free", true);
    GameObject kept = SystemRoot.MakeSystemObject("Kept");
    Transform prefab = Host.Prefab("Shared").transform;
    Transform shared = SystemRoot.GetSharedPrefab(prefab);
    Assert.Same(shared, SystemRoot.GetSharedPrefab(prefab));
    Assert.Equal("Shared", shared.name);
    SceneManager.LoadScene("Next");
    Host.Step(0.1f);
    Assert.True(free == null && own == null);
    Assert.True(kept != null && shared != null);
  }

  /// Interface lookups scan from the last component; TransformInstantiate keeps the prefab's local pose under the parent.
  [Fact]
  public void GameObjectUtilityLookupsAndInstantiate()
  {
    GameObject go = Make("Box");
    IEntityComponent a = go.AddComponent<EntityHittable>(), b = go.AddComponent<EntityDoorTag>();
    Assert.Same(b, GameObjectUtility.GetComponentInterface<IEntityComponent>(go));
    Assert.Equal(new[] { b, a }, GameObjectUtility.GetComponentsInterface<IEntityComponent>(go));
    Transform prefab = Host.Prefab("P").transform;
    prefab.localPosition = new Vector3(1, 0, 0);
    prefab.localScale = new Vector3(2, 2, 2);
    Transform parent = Make("Parent", new Vector3(5, 0, 0)).transform;
    parent.localScale = new Vector3(3, 3, 3);
    Transform copy = prefab.TransformInstantiate(parent);
    Assert.True(copy.parent == parent && copy.position == new Vector3(8, 0, 0));
    Assert.True(copy.localScale == prefab.localScale);
  }

  /// CallCreateMethod calls a public static method of a game class by name; a missing class or method gives null and a warning.
  [Fact]
  public void CallCreateMethodByName()
  {
    FollowerTag tag = Activate(Add<FollowerTag>(Make("A"), "_name", "hero"));
    Assert.Same(tag, Utility.CallCreateMethod<FollowerTag>("FollowerTag", "GetTagByName", new object[] { "hero" }));
    TextWriter console = System.Console.Out;
    StringWriter log = new StringWriter();
    System.Console.SetOut(log);
    object noClass = Utility.CallCreateMethod<FollowerTag>("NoSuchClass");
    object noMethod = Utility.CallCreateMethod<FollowerTag>("FollowerTag");
    System.Console.SetOut(console);
    Assert.True(noClass == null && noMethod == null);
    Assert.Contains("No class NoSuchClass", log.ToString());
    Assert.Contains("No public static method Create", log.ToString());
  }

  /// An inverted range gives its min; the newest follower tag of a name wins, the older one once it is destroyed.
  [Fact]
  public void RangeAndFollowerTags()
  {
    Assert.Equal(5, new Range(5, 1).randomValue);
    FollowerTag old = Activate(Add<FollowerTag>(Make("hero")));
    FollowerTag newer = Activate(Add<FollowerTag>(Make("B"), "_name", "hero"));
    Assert.Same(newer, FollowerTag.GetTagByName("hero"));
    Object.Destroy(newer.gameObject);
    Host.Step(0.1f);
    Assert.Same(old, FollowerTag.GetTagByName("hero"));
  }
}
