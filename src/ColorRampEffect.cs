/*
 * Cycles a SpriteRenderer's colour through a gradient every _loopTime seconds while active, and
 * ends as soon as it is stopped.
 */
using UnityEngine;

public class ColorRampEffect : BaseEffectComp, BaseEffect.IUpdatableEffect
{
  [SerializeField] private float _loopTime = 1.0f;
  [SerializeField] private Gradient _ramp;
  [SerializeField] private SpriteRenderer _target;
  private float timer;

  void BaseEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    // The timer wraps instead of growing: with _loopTime 2, a timer of 1.9 plus dt 0.2 becomes
    // 0.1, giving t 0.05.
    timer = Mathf.Repeat(timer + dt, _loopTime);
    float t = timer / _loopTime;

    if(_target != null)
    {
      _target.color = _ramp.Evaluate(t);
    }
  }

  protected override void DoEnable(BaseEffect.Data data)
  {
    timer = 0;
    if(_target != null)
    {
      _target.color = _ramp.Evaluate(0);
    }
  }

  protected override void DoStop()
  {
    // There is no fade-out: stopping ends the part at once and leaves the last colour on the
    // sprite.
    Disable();
  }
  protected override void DoDisable()
  {
  }
  
  bool BaseEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
