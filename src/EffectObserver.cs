/*
 * Observer that plays a quick effect at this object's position, facing its forward direction.
 */
using UnityEngine;

public class EffectObserver : TriggerObserver
{
    [SerializeField]
    private QuickEffect _effect;

    protected override void DoFire()
    {
        EffectFactory.Instance.PlayEffect(_effect, transform.position, transform.forward, null);
    }
}
