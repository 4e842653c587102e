/*
 * Action that fires the assigned explosion at the data's position and owner, with power scaled by
 * _powerMul.
 */
using UnityEngine;

public class GameActionExplode : GameAction
{
    [SerializeField]
    private Explosion _explo;
    [SerializeField]
    private float _powerMul = 1;

    protected override void DoFire(Data data)
    {
        _explo.Fire(data.pos, data.owner, data.power * _powerMul);
    }
}
