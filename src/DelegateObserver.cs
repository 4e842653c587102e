/*
 * Observer link that forwards firing to a separate observer chain when one is assigned.
 */
using UnityEngine;

public class DelegateObserver : TriggerObserver
{
    [SerializeField]
    private TriggerObserver _observer;

    protected override void DoFire()
    {
        if(_observer != null) {
            _observer.Fire ();
        }
    }
}
