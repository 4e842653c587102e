using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns an entity at this object's pose and hands it to a controller.
/// </summary>
public class EntitySpawner : MonoBehaviour
{
    [SerializeField]
    private Entity _prefab;
    /// <summary>
    /// Controller prefab; the shared instance comes from ControllerFactory.
    /// </summary>
    [SerializeField]
    private BaseController _controller;

    private List<Entity> spawned = new List<Entity>();

    /// <summary>
    /// Spawned entities that still exist and are not dead or dying.
    /// </summary>
    public int ActiveCount {
        get {
            int count = 0;
            for(int i = spawned.Count - 1; i >= 0; i--) {
                // Destroyed entities compare equal to null and are dropped.
                if(spawned[i] == null) {
                    spawned.RemoveAt(i);
                } else if(!spawned[i].IsDeadOrDying()) {
                    ++count;
                }
            }
            return count;
        }
    }

    public bool DoSpawn()
    {
        if(_prefab == null) {
            return false;
        }

        Entity ent = Instantiate(_prefab, transform.position, transform.rotation);
        // Init runs only once, so the entity is set up before its controller takes it either way.
        ent.Init();
        if(_controller != null) {
            ControllerFactory.Instance.GetController(_controller).ControlEntity(ent);
        }

        spawned.Add(ent);
        return true;
    }
}
