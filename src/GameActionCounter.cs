/*
 * Action that changes a named game counter. A non-zero value is added, optionally scaled by
 * another counter, and a zero value just increments.
 */
using UnityEngine;

public class GameActionCounter : GameAction
{
    [SerializeField]
    private string _counter;
    [SerializeField]
    private int _value;
    [SerializeField]
    private string _mulCounter;
    [SerializeField]
    private float _mulBias;
    [SerializeField]
    private float _mulScale = 1;

    protected override void DoFire(Data data)
    {
        GameCounter c = GameCounter.GetCounter(_counter);
        if(c != null) {
            if(_value != 0) {
                int add = _value;
                if(!string.IsNullOrEmpty(_mulCounter)) {
                    GameCounter cm = GameCounter.GetCounter(_mulCounter);
                    if(cm != null) {
                        // The multiplier is bias plus scale times the other counter, and the
                        // product is truncated toward zero: value 3, bias 1, scale 0.5 and counter
                        // 4 give 3 * 3 = 9.
                        float mul = add * (_mulBias + _mulScale * cm.Value);
                        add = (int)mul;
                    }
                }

                c.Add(add);
            }
            else {
                c.Increase();
            }
        }
    }
}
