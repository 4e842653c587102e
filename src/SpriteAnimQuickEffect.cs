/*
 * Plays a named animation on an assigned animation component and ends the part when that animation
 * is no longer playing.
 */
using UnityEngine;

public class SpriteAnimQuickEffect : QuickEffectComp, QuickEffect.IUpdatableEffect
{
  [SerializeField] private BaseAnimation _gfx;
  [SerializeField] private string _anim;

  void QuickEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    // Checked every frame while the part is active.
    if(!_gfx.IsPlaying())
      Disable();
  }

  protected override void DoEnable(QuickEffect.Data data)
  {
    _gfx.PlayAnim(_anim);
  }

  protected override void DoDisable()
  {
  }

  bool QuickEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
