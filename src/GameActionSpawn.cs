/*
 * Action that instantiates the object at its prefab local position relative to this transform,
 * ignoring the action data.
 */
using UnityEngine;

public class GameActionSpawn : GameAction
{
    [SerializeField]
    private GameObject _object;

    protected override void DoFire(Data data)
    {
        GameObject.Instantiate(_object, transform.TransformPoint(_object.transform.localPosition), transform.rotation);
    }
}
