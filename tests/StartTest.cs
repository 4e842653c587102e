using UnityEngine;
using Xunit;

public class StartTest : SceneTest
{
  /// The example's level plays: the player walks, shoots, kills, is hit and heals, and the
  /// shot counter's HUD shows the count.
  [Fact]
  public void ExampleLevelPlays()
  {
    Level.Build(new Level.Settings());
    Level.Stats s = Level.Run(6);
    Assert.True(s.playerPos.z > 7);
    Assert.True(s.shots >= 10);
    Assert.True(s.kills >= 1);
    Assert.True(s.hitsTaken >= 1);
    Assert.Equal(1, s.pickups);
    Assert.EndsWith("/10", s.counterText);
  }
}
