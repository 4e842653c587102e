/*
 * Pushes a tagged, prioritised colour onto CameraColor when enabled. Each frame it re-evaluates
 * the gradient and blend curve over a normalised time, optionally repeating them several times. It
 * releases the entry once the countdown runs out.
 */
using UnityEngine;

public class BackgroundQuickEffect : QuickEffectComp, QuickEffect.IUpdatableEffect
{
  [SerializeField] private string _tag;
  [SerializeField] private int _prio;
  [SerializeField] private Gradient _colors;
  [SerializeField] private AnimationCurve _blend;
  [SerializeField] private float _time; 
  [SerializeField] private float _loops;
  private float timer;
  private CameraColor.Tag colorTag;


  void QuickEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    timer -= dt;
    // t rises from 0 at enable to 1 at expiry; with _time 2 and 0.5 left on the timer, t is 0.75.
    float t = 1 - Mathf.Clamp01(timer / _time);

    if(_loops > 0)
    {
      // With _loops 2 and t 0.75, t*2 = 1.5 wraps to 0.5, so the gradient plays twice over the
      // duration.
      t = Mathf.Repeat(t * _loops, 1);
    }

    colorTag.Update(_colors.Evaluate(t), _blend.Evaluate(t));

    if(timer <= 0)
    {
      Disable();
    }
  }
  protected override void DoEnable(QuickEffect.Data data)
  {
    colorTag = CameraColor.PushColorById(_tag, _colors.Evaluate(0.0f), _prio, _blend.Evaluate(0.0f));
    timer = _time;
  }
  protected override void DoDisable()
  {
    colorTag.Release();
  }

  bool QuickEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
