using UnityEngine;
using Xunit;

public class SpawnTests : CombatTest
{
  /// The timed spawner spawns at its pose entities that the factory's controller walks, keeps at
  /// most two alive (dying ones not counted) and stops after three in all.
  [Fact]
  public void TimedSpawnerSpawnsControlledEntitiesWithinLimits()
  {
    Entity prefab = Add<Entity>(Host.Prefab("Enemy"));
    Add<Moveable>(prefab.gameObject, "_speed", 1f);
    GameObject brain = Host.Prefab("Brain");
    AIMoveState walk = Add<AIMoveState>(brain, "_moveTime", new Range(100, 100), "_mode", AIMoveState.MoveMode.WorldVector);
    GameObject sp = Make("Spawner", new Vector3(5, 0, 0));
    EntitySpawner real = Add<EntitySpawner>(sp, "_prefab", prefab, "_controller", Add<AIController>(brain, "_start", walk));
    Activate(Add<TimedSpawner>(sp, "_realSpawner", real, "_time", 0.5f, "_maxTotal", 3, "_maxSimultaneous", 2));
    Run(0.5f);
    Entity first = Object.FindObjectOfType<Entity>();
    Assert.Equal(5, first.transform.position.x);
    Assert.Equal(0.45f, first.transform.position.z, 3);
    Run(2);
    Entity[] two = Object.FindObjectsOfType<Entity>();
    Assert.Equal(2, two.Length);
    two[0].SignalDeath();
    Run(0.5f);
    Assert.Equal(3, Object.FindObjectsOfType<Entity>().Length);
    Object.Destroy(two[1].gameObject);
    Run(1);
    Assert.Equal(2, Object.FindObjectsOfType<Entity>().Length);
  }
}
