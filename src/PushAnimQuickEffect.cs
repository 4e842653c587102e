/*
 * Pushes a named animation onto an animation component for up to _time seconds, then pops it
 * again.
 */
using UnityEngine;

public class PushAnimQuickEffect : QuickEffectComp, QuickEffect.IUpdatableEffect
{
  [SerializeField] private BaseAnimation _gfx;
  [SerializeField] private string _anim;
  [SerializeField] private bool _matchOffset = true;
  [SerializeField] private float _time;
  private BaseAnimation gfx;
  private BaseAnimation.AnimState animState;
  private float timer;

  void QuickEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    timer -= dt;
    // Also ends early once the pushed state stops being valid.
    if(timer <= 0 || !animState.IsValid)
      Disable();
  }

  protected override void DoEnable(QuickEffect.Data data)
  {
    // The inspector target wins; otherwise the animation carried in the effect data is used.
    gfx = _gfx != null ? _gfx : data.gfx;

    if(gfx != null)
      animState = gfx.PushAnim(_anim, _matchOffset);
    timer = _time;
  }

  protected override void DoDisable()
  {
    if(gfx != null)
      gfx.PopAnim(animState);
    // Clearing gfx keeps a second Disable from popping again.
    gfx = null;
  }

  bool QuickEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
