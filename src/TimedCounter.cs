/*
 * Adds a fixed amount to a counter every _time seconds. A static registry lets StopTimers disable
 * every timer bound to a given counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimedCounter : MonoBehaviour
{
    [SerializeField]
    private GameCounter _counter;
    [SerializeField]
    private float _time;
    [SerializeField]
    private int _add;

    private float timer = 0;

    static List<TimedCounter> allCounters = new List<TimedCounter> ();

    void Awake()
    {
        allCounters.Add (this);
    }

    void OnDestroy()
    {
        allCounters.Remove (this);
    }

    void Update()
    {
        timer -= Time.deltaTime;
        // Catches up after long frames: from timer 0, a 0.25 s frame with _time 0.1 adds three
        // times.
        while (timer <= 0) {
            timer += _time;
            _counter.Add(_add);
        }
    }

    public static void StopTimers(GameCounter forCounter)
    {
        for (int i = allCounters.Count - 1; i >= 0; i--) {
            if(allCounters[i]._counter == forCounter) {
                allCounters[i].enabled = false;
            }
        }
    }
}
