/*
 * Waits _time seconds after enabling, then plays another quick effect with the data it was enabled
 * with, and finishes.
 */
using UnityEngine;

public class DelayedQuickEffect : QuickEffectComp, QuickEffect.IUpdatableEffect
{
  [SerializeField] private float _time;
  [SerializeField] private QuickEffect _effect;
  private float timer;
  private QuickEffect.Data baseData;

  void QuickEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    timer -= dt;
    if(timer <= 0)
    {
      // Fires once; the Disable right after stops further updates.
      Owner.Factory.PlayEffect(_effect, baseData);
      Disable();
    }
  }

  protected override void DoEnable(QuickEffect.Data data)
  {
    timer = _time;
    // Data is a struct, so this holds a copy of the position, direction and context at enable
    // time.
    baseData = data;
  }

  protected override void DoDisable()
  {
  }

  bool QuickEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
