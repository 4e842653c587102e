/*
 * Observer that sets the target object's active state to the configured value when fired.
 */
using UnityEngine;

public class DisableObserver : TriggerObserver
{
    [SerializeField]
    private GameObject _target;
    [SerializeField]
    private bool _value;

    protected override void DoFire()
    {
        _target.SetActive (_value);
    }
}
