/*
 * Pushes an oscillator onto a tagged camera shaker and sets its amplitude each frame from a curve
 * over _time seconds. The amplitude is weakened by the shaker owner's distance from the effect's
 * origin, and the oscillator is stopped when done.
 */
using UnityEngine;

public class ScreenShakeQuickEffect : QuickEffectComp, QuickEffect.IUpdatableEffect
{
  [SerializeField] private string _shakerTag;
  [SerializeField] private float _freq = 1.0f;
  [SerializeField] private float _time;
  [SerializeField] private float _ampScale = 1.0f;
  [SerializeField] private AnimationCurve _ampCurve;
  [SerializeField] private Vector2 _mask = Vector2.one;
  [SerializeField] private float _cutoff;
  [SerializeField] private float _minDist;
  [SerializeField] private float _distAttenuate;
  private CameraUpdaterShake.Oscillator shaker;
  private float timer;
  private Vector3 startPos;

  void QuickEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    timer -= dt;
    float t = 1 - Mathf.Clamp01((timer / _time));

    float amp = _ampScale * _ampCurve.Evaluate(t);

    if(_distAttenuate > 0)
    {
      // Only distance beyond _minDist counts: with _minDist 10 and the shaker owner 30 away, d is
      // 20, and _distAttenuate 0.1 scales amp by 1/3.
      float d = Mathf.Max(0, Vector3.Distance(startPos, shaker.OwnerPos) - _minDist);
      amp *= 1.0f / (1.0f + _distAttenuate * d);
    }

    shaker.Amplitude = amp;

    if(timer <= 0)
    {
      Disable();
    }
  }
  protected override void DoEnable(QuickEffect.Data data)
  {
    startPos = data.pos;
    CameraUpdaterShake sh = CameraUpdaterShake.GetShaker(_shakerTag, true);
    if(sh != null)
    {
      float amp = _ampScale * _ampCurve.Evaluate(0.0f);
      shaker = sh.PushOscillator(_mask, _freq, amp, _cutoff);
      timer = _time;
    }
    else
    {
      // With no shaker found, the part ends inside DoEnable, so nothing updates.
      Disable();
    }
  }
  protected override void DoDisable()
  {
    if(shaker != null)
    {
      shaker.Stop();
      // Nulled so a repeated Disable doesn't stop it twice.
      shaker = null;
    }
  }
  bool QuickEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
