/*
 * While a long-running effect is active, plays a quick effect every _interval seconds at this
 * object's position plus a random per-axis offset. Each spawn is tagged with the sound context
 * given at start, and stopping ends it at once.
 */
using UnityEngine;

public class RepeatingEffect : BaseEffectComp, BaseEffect.IUpdatableEffect
{
  [SerializeField] private float _interval = 1.0f;
  [SerializeField] private Vector3 _randomOffset = Vector3.zero;
  [SerializeField] private QuickEffect _effect;
  [SerializeField] private bool _startRandom;
  private float timer;
  private object currCtx;

  void BaseEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    timer -= dt;

    if(timer <= 0)
    {
      timer = _interval;

      Vector3 pPos = transform.position;
      // Vector3.Scale multiplies per axis, so a zero axis in _randomOffset means no spread along
      // it.
      Vector3 offset = Vector3.Scale(UnityEngine.Random.insideUnitSphere, _randomOffset);
      Owner.Factory.PlayEffect(_effect, new QuickEffect.Data(pPos + offset, transform.forward, null, currCtx));
    }
  }

  protected override void DoEnable(BaseEffect.Data data)
  {
    if(_startRandom)
      timer = UnityEngine.Random.Range(0, _interval);
    else
      timer = _interval;
    // Kept as the sound context for every spawned effect.
    currCtx = data.sndCtx;
  }

  protected override void DoStop()
  {
    Disable();
  }
  protected override void DoDisable()
  {
  }
  
  bool BaseEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
