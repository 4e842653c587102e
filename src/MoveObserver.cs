/*
 * Observer that, when fired, moves this object from its current position to a local offset over
 * _time seconds along an animation curve, then disables itself.
 */
using UnityEngine;

public class MoveObserver : TriggerObserver
{
    [SerializeField]
    private Vector3 _offset = Vector3.zero;

    [SerializeField]
    private float _time;
    [SerializeField]
    private AnimationCurve _moveCurve;

    private float timer = 0;
    private Vector3 start;
    private Vector3 end;

    void Awake()
    {
        // Stays disabled until fired, so Update moves nothing before then.
        enabled = false;
    }

    protected override void DoFire()
    {
        enabled = true;
        timer = 0;
        start = transform.position;
        // The end point is fixed at fire time, in the transform's local space as it is at that
        // moment.
        end = transform.TransformPoint(_offset);
    }

    void Update()
    {
        timer += Time.deltaTime;
        float val = _moveCurve.Evaluate(Mathf.Clamp01(timer / _time));

        transform.position = Vector3.Lerp(start, end, val);
        if (timer >= _time)
            enabled = false;
    }
}
