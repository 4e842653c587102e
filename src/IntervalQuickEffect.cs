/*
 * For _time seconds, spawns another quick effect every _interval seconds, then finishes. Each
 * spawn sits at the enable position, or at this object's position, plus a random offset.
 */
using UnityEngine;

public class IntervalQuickEffect : QuickEffectComp, QuickEffect.IUpdatableEffect
{
  [SerializeField] private float _time = 1.0f;
  [SerializeField] private float _interval = 1.0f;
  [SerializeField] private bool _randomStart = true;
  [SerializeField] private Vector3 _randomOffset = Vector3.zero;
  [SerializeField] private QuickEffect _effect;
  [SerializeField] private bool _overridePos;
  private float timer;
  private float interval;
  private QuickEffect.Data baseData;

  void QuickEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    timer -= dt;
    interval -= dt;
    // At most one spawn happens per frame, however large dt is.
    if(interval <= 0)
    {
      interval = _interval;
      QuickEffect.Data effData = baseData;

      // The offset is a point in the unit sphere scaled per axis; _randomOffset (2,0,0) gives an x
      // between -2 and 2 and no y or z shift.
      Vector3 offset = UnityEngine.Random.insideUnitSphere;
      offset.x *= _randomOffset.x;
      offset.y *= _randomOffset.y;
      offset.z *= _randomOffset.z;
      if(_overridePos)
        effData.pos = transform.position + offset;
      else
        effData.pos += offset;

      Owner.Factory.PlayEffect(_effect, effData);
    }
    // Checked after spawning, so a spawn due in the final frame still fires.
    if(timer <= 0)
    {
      Disable();
    }
  }

  protected override void DoEnable(QuickEffect.Data data)
  {
    baseData = data;
    timer = _time;
    interval = _interval;
    if(_randomStart)
      interval = UnityEngine.Random.Range(0, interval);
  }

  protected override void DoDisable()
  {
  }

  bool QuickEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
