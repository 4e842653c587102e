/*
 * Animates a transform's local position from one offset to another over _time seconds along a
 * curve. Each enable restarts it at the start point, and it snaps to the end when finished.
 */
using UnityEngine;

public class MoveQuickEffect : QuickEffectComp, QuickEffect.IUpdatableEffect
{
  [SerializeField] private Vector3 _startOff = Vector3.zero;
  [SerializeField] private Vector3 _endOff = Vector3.zero;
  [SerializeField] private Transform _target;
  [SerializeField] private float _time = 1.0f;
  [SerializeField] private AnimationCurve _curve;
  private Vector3 startPos, endPos;
  private float timer;

  void QuickEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    timer -= dt;
    // t runs from 0 to 1; with _time 1 and 0.25 left on the timer, t is 0.75.
    float t = 1 - Mathf.Clamp01(timer / _time);

    // The unclamped lerp lets curve values outside 0..1 overshoot the end points.
    _target.localPosition = Vector3.LerpUnclamped(startPos, endPos, _curve.Evaluate(t));
    if(timer <= 0)
    {
      Disable();
    }
  }

  protected override void DoInit(QuickEffect owner)
  {
    if(_target == null)
      _target = transform;

    // Taken from the target's position at Init, which QuickEffect.Setup runs only on the first
    // Setup of an instance.
    startPos = _target.localPosition + _startOff;
    endPos = _target.localPosition + _endOff;
  }

  protected override void DoEnable(QuickEffect.Data data)
  {
    timer = _time;
    _target.localPosition = startPos;
  }

  protected override void DoDisable()
  {
    _target.localPosition = endPos;
  }

  bool QuickEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
