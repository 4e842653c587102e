using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneChangeTests : SceneTest
{
  static EntityHittable Mortal(params object[] fields)
  {
    GameObject go = Make("Hero");
    EntityHittable hp = Add<EntityHittable>(go);
    Add<EntityGameOver>(go, fields);
    Activate(go.AddComponent<Entity>());
    return hp;
  }

  static string Scene()
  {
    return SceneManager.GetActiveScene().name;
  }

  /// A killed entity's game over shows its screen and loads the next scene once its time is up.
  [Fact]
  public void GameOverLoadsNextSceneAfterWait()
  {
    Host.AddScene("Over", () => { });
    GameObject screen = Make("Screen");
    EntityHittable hero = Mortal("_screen", screen, "_time", 1f, "_nextScene", "Over");
    Host.Step(0.1f);
    hero.DoDamage(Dmg(1));
    Assert.True(screen.activeSelf);
    Run(0.9f);
    Assert.Equal("", Scene());
    Run(0.2f);
    Assert.Equal("Over", Scene());
    Assert.True(hero == null);
  }

  /// Cancel skips the wait; the named counter is reset without telling listeners.
  [Fact]
  public void GameOverCancelResetsCounterQuietly()
  {
    Host.AddScene("Over", () => { });
    GameCounter kills = Asset<GameCounter>("kills", "_startValue", 2);
    kills.Add(3);
    int told = 0;
    kills.RegisterListener((c, v) => told++);
    EntityHittable hero = Mortal("_time", 5f, "_nextScene", "Over", "_resetCounter", "kills");
    hero.DoDamage(Dmg(1));
    Host.SetButton("Cancel", true);
    Host.Step(0.1f);
    Assert.Equal("Over", Scene());
    Assert.True(hero == null);
    Assert.Equal(2, kills.Value);
    Assert.Equal(0, told);
  }

  /// A door-tagged entity entering a door clears its tag's objects, dies, and the next level loads after its winner's wait.
  [Fact]
  public void DoorClearsTagsAndLoadsAfterWin()
  {
    Host.AddScene("L2", () => { });
    GameObject door = Make("Door");
    door.AddComponent<SphereCollider>().isTrigger = true;
    Activate(Add<SceneDoor>(door, "_nextLevel", "L2"));
    SpawnKillTag foe = Activate(Add<SpawnKillTag>(Make("Foe"), "_name", "foes"));
    SpawnKillTag rock = Activate(Add<SpawnKillTag>(Make("Rock"), "_name", "rocks"));
    GameObject hero = Make("Hero");
    hero.AddComponent<SphereCollider>();
    EntityWinner win = Add<EntityWinner>(hero, "_time", 1f);
    Add<EntityDoorTag>(hero, "_winner", win, "_clearTag", "foes");
    Entity ent = Activate(hero.AddComponent<Entity>());
    Host.Step(0.1f);
    Assert.True(foe == null && rock != null && ent.IsDeadOrDying());
    Run(0.8f);
    Assert.Equal("", Scene());
    Run(0.3f);
    Assert.Equal("L2", Scene());
  }

  /// A click on GoToScene loads its scene at the end of the frame.
  [Fact]
  public void ClickGoesToScene()
  {
    Host.AddScene("Menu", () => { });
    Activate(Add<GoToScene>(Make("Button"), "SceneName", "Menu")).SendMessage("OnMouseDown");
    Assert.Equal("", Scene());
    Host.Step(0.1f);
    Assert.Equal("Menu", Scene());
  }
}
