/*
 * Shows a named game counter's value in a text mesh, optionally as value/target using the
 * CounterTrigger that watches the same counter. Once the target is reached, the text colour cycles
 * through a gradient. Update polls the counter each frame and rewrites the text only when the
 * value changes.
 */
using UnityEngine;

public class CounterHUD : MonoBehaviour
{
    [SerializeField]
    private string _counter;
    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private float _reachSpeed = 1;
    [SerializeField]
    private bool _getTrigger = true;
    [SerializeField]
    private Gradient _reachGradient;

    private GameCounter counter;

    private int oldValue = -1;
    private int targetValue = -1;

    private bool gotTrigger = false;
    private bool isSetup = false;

    private float reachTimer = 0;

    void Awake()
    {
        // Running Update once here fills the text before the first frame, if the counter already
        // exists.
        Update ();
    }

    void Update()
    {
        if (counter == null) {
            counter = GameCounter.GetCounter(_counter);
            if (counter == null)
                return;
        }

        int val = counter.Value;
        if (val != oldValue) {
            if (_getTrigger) {
                if (!gotTrigger) {
                    CounterTrigger trigger = CounterTrigger.GetByCounter(counter);
                    if(trigger == null) {
                        // oldValue is left unchanged, so the value counts as new next frame and
                        // the trigger lookup is retried.
                        return;
                    }
                    gotTrigger = true;
                    targetValue = trigger.Target;
                }
            }

            oldValue = val;

            string txt = val.ToString();
            if(_getTrigger)
                txt += "/" + targetValue.ToString();

            _text.text = txt;
        }

        if (_getTrigger) {
            if(val >= targetValue) {
                // reachTimer wraps within [0,1), so with _reachSpeed 1 the gradient loops once per
                // second.
                reachTimer = Mathf.Repeat(reachTimer + Time.deltaTime * _reachSpeed, 1);
                _text.color = _reachGradient.Evaluate(reachTimer);
            }
        }
    }
}
