using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
  static GameObject Cam(Vector3 pos)
  {
    GameObject cam = Make("Cam", pos);
    cam.AddComponent<Camera>();
    CameraUpdaterShake shake = cam.AddComponent<CameraUpdaterShake>();
    Add<BaseCamera>(cam, "_updaters", new CameraUpdater[] { shake });
    Add<CameraColor>(cam, "_colorId", "bg");
    cam.SetActive(true);
    return cam;
  }

  /// A screen shake quick effect shakes the camera through BaseCamera's updaters for its time,
  /// then removes its oscillator and the camera is back at its base position.
  [Fact]
  public void ScreenShakeMovesCameraForItsTime()
  {
    Random.InitState(3);
    Vector3 home = new Vector3(0, 10, 0);
    Transform cam = Cam(home).transform;
    QuickEffect fx = Fx<ScreenShakeQuickEffect>("_time", 0.5f, "_freq", 5f, "_ampCurve", AnimationCurve.Constant(0, 1, 1));
    EffectFactory.Instance.PlayEffect(fx, Vector3.zero, Vector3.forward);
    float moved = 0;
    for(int i = 0; i < 8; i++)
    {
      Host.Step(0.05f);
      moved = Mathf.Max(moved, Vector3.Distance(cam.position, home));
    }
    Assert.True(moved > 0.05f);
    Run(0.5f);
    Assert.True(cam.position == home);
  }

  /// Tints blend by priority so the higher one wins at blend 1; a Background quick effect holds
  /// its tint for its time; with no tags left the base colour is back and a sprite target hidden.
  [Fact]
  public void ColorTintsFollowPriority()
  {
    Camera cam = Cam(Vector3.zero).GetComponent<Camera>();
    Color home = cam.backgroundColor;
    GameObject sp = Make("S");
    SpriteRenderer sr = sp.AddComponent<SpriteRenderer>();
    Activate(Add<CameraColor>(sp, "_colorId", "spr", "_target", sr));
    QuickEffect fx = Fx<BackgroundQuickEffect>("_tag", "bg", "_prio", 1, "_blend", AnimationCurve.Constant(0, 1, 1), "_time", 0.5f);
    EffectFactory.Instance.PlayEffect(fx, Vector3.zero, Vector3.forward);
    CameraColor.Tag blue = CameraColor.PushColorById("bg", Color.blue, 5);
    CameraColor.PushColorById("bg", Color.red, 0, 0.5f);
    Run(0.25f);
    Assert.True(cam.backgroundColor == Color.blue);
    blue.Release();
    Assert.True(cam.backgroundColor == Color.white);
    Run(0.5f);
    Assert.True(cam.backgroundColor == Color.Lerp(home, Color.red, 0.5f));
    CameraColor.PushColorById("spr", Color.red, 0).Release();
    Assert.False(sr.enabled);
  }

  /// A billboard with a sprite turns to the active camera's view direction flattened along its
  /// axis, or the reverse when flipped.
  [Fact]
  public void BillboardFacesCamera()
  {
    GameObject cam = Make("Cam");
    cam.transform.rotation = Quaternion.Euler(30, 90, 0);
    Activate(cam.AddComponent<Camera>());
    Transform[] boards = new Transform[2];
    for(int i = 0; i < 2; i++)
    {
      GameObject b = Make("B");
      b.AddComponent<SpriteRenderer>();
      boards[i] = Activate(Add<Billboard>(b, "_flip", i == 1)).transform;
    }
    Host.Step(0.05f);
    Assert.True(Vector3.Distance(boards[0].forward, Vector3.right) < 1e-4f);
    Assert.True(Vector3.Distance(boards[1].forward, Vector3.left) < 1e-4f);
  }
}
