/*
 * Resets a counter _time seconds after its last change. Each change notification re-enables the
 * component and restarts the countdown.
 */
using UnityEngine;

public class TimedResetCounter : MonoBehaviour
{
    [SerializeField]
    private GameCounter _counter;
    [SerializeField]
    private float _time;

    private float timer = 0;
    private GameCounter.Tag counterTag;
    private bool gotIt = false;

    private void Fired(GameCounter counter, int value)
    {
        enabled = true;
        gotIt = true;
        timer = _time;
    }

    void Awake()
    {
        counterTag = _counter.RegisterListener (Fired);
    }

    void OnDestroy()
    {
        if(counterTag != null)
            counterTag.Stop ();
    }

    void Update()
    {
        // Nothing has fired yet, so the component sleeps until the first notification.
        if (!gotIt) {
            enabled = false;
            return;
        }

        if (_counter == null)
            return;

        timer -= Time.deltaTime;
        if (timer <= 0) {
            enabled = false;
            _counter.Reset(false);
        }
    }
}
