/*
 * Trigger fired by a named generic game event. When _single is set, the event registration is
 * released as soon as the trigger fires; it is also released on destroy.
 */
using UnityEngine;

public class GenericTrigger : Trigger
{
    [SerializeField]
    private string _event;
    [SerializeField]
    private bool _single = true;

    private GenericGameEvents.Tag eventTag;

    protected override void DoFire()
    {
        if (_single) {
            Clear();
        }
    }

    void Awake()
    {
        eventTag = GenericGameEvents.Instance.RegisterEvent(_event, Fired);
    }

    void OnDestroy()
    {
        Clear ();
    }

    void Fired(object obj)
    {
        Fire ();
    }

    private void Clear()
    {
        if (eventTag != null) {
            eventTag.Release();
            eventTag = null;
        }
    }
}
