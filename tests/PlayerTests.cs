using UnityEngine;
using Xunit;

public class PlayerTests : CombatTest
{
  /// Mouse X turns the entity, the axes move it along its facing, Fire1 starts and stops fire,
  /// and the cursor stays locked until the controller goes.
  [Fact]
  public void PlayerTurnsMovesFiresAndFreesCursor()
  {
    Entity me = Shooter(Vector3.zero, 0.5f);
    Add<PlayerController>(me.gameObject, "_ent", me);
    Activate(me);
    Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    Host.SetAxis("Mouse X", 0.25f);
    Host.Step(0.5f);
    Host.SetAxis("Mouse X", 0);
    Host.SetAxis("Vertical", 1);
    Host.Step(1);
    Assert.Equal(1, me.transform.position.x, 3);
    Assert.Equal(0, me.transform.position.z, 3);
    Host.SetAxis("Vertical", 0);
    Host.SetButton("Fire1", true);
    Host.Step(0.1f);
    Host.SetButton("Fire1", false);
    Run(1);
    Assert.Equal(1, Shots());
    Object.Destroy(me.gameObject);
    Host.Step(0.1f);
    Assert.Equal(CursorLockMode.None, Cursor.lockState);
  }
}
