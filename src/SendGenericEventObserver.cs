/*
 * Observer that sends the named generic game event with no payload.
 */
using UnityEngine;

public class SendGenericEventObserver : TriggerObserver
{
    [SerializeField]
    private string _event;

    protected override void DoFire()
    {
        GenericGameEvents.Instance.SendEvent(_event, null);
    }
}
