using UnityEngine;
using Xunit;

public class AnimationTests : SceneTest
{
  static Sprite[] Sprites(int n)
  {
    Sprite[] s = new Sprite[n];
    for(int i = 0; i < n; i++)
      s[i] = new Sprite();
    return s;
  }

  static SpriteAnimation.Anim A(string name, bool loop, string next, params Sprite[] s)
  {
    return new SpriteAnimation.Anim { name = name, sprites = s, loop = loop, next = next, speed = 4 };
  }

  static SpriteAnimation Gfx(params SpriteAnimation.Anim[] anims)
  {
    GameObject go = Make("Gfx");
    SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
    return Activate(Add<SpriteAnimation>(go, "_anims", anims, "_renderer", sr));
  }

  static Sprite Shown(SpriteAnimation a)
  {
    return a.GetComponent<SpriteRenderer>().sprite;
  }

  /// A looping clip wraps round; a clip with a next one runs on into it, and the last one stops.
  [Fact]
  public void ClipsLoopAndChain()
  {
    Sprite[] s = Sprites(3);
    SpriteAnimation gfx = Gfx(A("walk", true, "", s[0], s[1]), A("jump", false, "land", s[2], s[0]), A("land", false, "", s[1]));
    gfx.PlayAnim("walk");
    Run(0.25f, 0.125f);
    Assert.Same(s[1], Shown(gfx));
    Run(0.25f, 0.125f);
    Assert.Same(s[0], Shown(gfx));
    gfx.PlayAnim("jump");
    Assert.Same(s[2], Shown(gfx));
    Run(0.5f, 0.125f);
    Assert.Same(s[1], Shown(gfx));
    Assert.True(gfx.IsPlaying());
    Run(0.375f, 0.125f);
    Assert.False(gfx.IsPlaying());
  }

  /// A pushed overlay owns the renderer from the base clip's relative position; popping an older
  /// state does nothing; the base clip keeps time underneath and draws again once popped, or from
  /// the update in which an overlay ends.
  [Fact]
  public void OverlaysCoverTheBaseClip()
  {
    Sprite[] s = Sprites(4), h = Sprites(2);
    SpriteAnimation gfx = Gfx(A("walk", true, "", s), A("hit", true, "", h), A("end", false, "", h));
    gfx.PlayAnim("walk");
    Run(0.25f, 0.125f);
    BaseAnimation.AnimState first = gfx.PushAnim("hit", true);
    Host.Step(0.125f);
    Assert.Same(h[1], Shown(gfx));
    BaseAnimation.AnimState second = gfx.PushAnim("hit", false);
    gfx.PopAnim(first);
    Host.Step(0.125f);
    Assert.Same(h[0], Shown(gfx));
    gfx.PopAnim(second);
    Run(0.25f, 0.125f);
    Assert.Same(s[3], Shown(gfx));
    gfx.PushAnim("end", false);
    Run(0.5f, 0.125f);
    Assert.Same(s[1], Shown(gfx));
  }

  /// A PushAnim quick effect pushes its clip on the data's animation for its time and pops it; a
  /// SpriteAnim quick effect lasts while its clip plays.
  [Fact]
  public void AnimQuickEffectsLastWhileTheirClipDoes()
  {
    Sprite[] s = Sprites(3);
    SpriteAnimation gfx = Gfx(A("walk", true, "", s[0], s[1]), A("hit", true, "", s[2]), A("once", false, "", s[1], s[0]));
    gfx.PlayAnim("walk");
    QuickEffect push = Fx<PushAnimQuickEffect>("_anim", "hit", "_time", 0.25f);
    EffectFactory.Instance.PlayEffect(push, new QuickEffect.Data(Vector3.zero, Vector3.forward, gfx, null));
    Assert.Same(s[2], Shown(gfx));
    Run(0.5f, 0.125f);
    Assert.Same(s[0], Shown(gfx));
    Assert.Null(Object.FindObjectOfType<QuickEffect>());
    QuickEffect once = Fx<SpriteAnimQuickEffect>("_gfx", gfx, "_anim", "once");
    EffectFactory.Instance.PlayEffect(once, Vector3.zero, Vector3.forward);
    Run(0.375f, 0.125f);
    Assert.NotNull(Object.FindObjectOfType<QuickEffect>());
    Run(0.25f, 0.125f);
    Assert.Null(Object.FindObjectOfType<QuickEffect>());
  }
}
