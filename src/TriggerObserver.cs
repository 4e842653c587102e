/*
 * Base for chained observers. Fire runs each observer's action along the GetNext links, which
 * subclasses can override to redirect the chain.
 */
using UnityEngine;

public abstract class TriggerObserver : MonoBehaviour
{
    [SerializeField]
    private TriggerObserver _next;

    protected abstract void DoFire();

    protected virtual TriggerObserver GetNext()
    {
        return _next;
    }

    public void Fire()
    {
        for (TriggerObserver cur = this; cur != null; cur = cur.GetNext())
        {
            cur.DoFire();
        }
    }
}
