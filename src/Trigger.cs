/*
 * Base trigger that fires at most once: it runs the subclass hook, then its observer chain, and
 * ignores later calls.
 */
using UnityEngine;

public abstract class Trigger : MonoBehaviour
{
    [SerializeField]
    private TriggerObserver _observer;

    private bool hasFired = false;

    protected virtual void DoFire()
    { }

    public void Fire()
    {
        if (!hasFired) {
            hasFired = true;
            DoFire();
            if(_observer != null) {
                _observer.Fire();
            }
        }
    }
}
