/*
 * Base for chainable game actions. Fire runs this action's DoFire, then each linked next action in
 * turn, all with the same data.
 */
using UnityEngine;

public abstract class GameAction : MonoBehaviour
{
    [SerializeField]
    private GameAction _next;

    public void Fire(Data data)
    {
        for (GameAction cur = this; cur != null; cur = cur._next) {
            cur.DoFire(data);
        }
    }

    public static void FireAction(GameAction action, Data data)
    {
        // Unity's object truth test also rejects destroyed actions, not just null references.
        if (action) {
            action.Fire(data);
        }
    }

    protected abstract void DoFire(Data data);

    public struct Data
    {
        public Vector3 pos;
        public float power;
        public Entity owner;

        public Data(Vector3 P, Entity o, float power)
        {
            pos = P;
            this.power = power;
            owner = o;
        }
    }
}
