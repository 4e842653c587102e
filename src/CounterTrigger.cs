/*
 * Trigger that fires once its GameCounter reports a value at or above the target. Each instance
 * registers a listener on Awake and drops it when fired or destroyed. A static list of live
 * instances lets other code find the trigger watching a given counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class CounterTrigger : Trigger
{
    [SerializeField]
    private GameCounter _counter;
    [SerializeField]
    private int _targetValue;

    private GameCounter.Tag counterTag;

    static List<CounterTrigger> allTriggers = new List<CounterTrigger>();

    public int Target {
        get {
            return _targetValue;
        }
    }

    protected override void DoFire()
    {
        // After firing, the listener is stopped, so later counter changes no longer reach Fired.
        Clear();
    }

    void Awake()
    {
        allTriggers.Add(this);
        counterTag = _counter.RegisterListener(Fired);
    }

    void OnDestroy()
    {
        Clear();

        allTriggers.Remove(this);
    }

    private void Clear()
    {
        if (counterTag != null) {
            counterTag.Stop();
            counterTag = null;
        }
    }

    private void Fired(GameCounter counter, int value)
    {
        if(value >= _targetValue) {
            Fire();
        }
    }

    public static CounterTrigger GetByCounter(GameCounter counter)
    {
        // The scan runs newest first, so with several triggers on one counter the last registered
        // one is returned.
        for(int i = allTriggers.Count - 1; i>=0; i--) {
            if(allTriggers[i]._counter == counter)
                return allTriggers[i];
        }

        return null;
    }
}
