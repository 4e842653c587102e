/*
 * When a collider with an EntityDoorTag enters, the tag is told to enter and is handed a callback
 * that loads the next level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneDoor : MonoBehaviour
{
    [SerializeField]
    private string _nextLevel;

    private void DoLoad()
    {
        SceneManager.LoadScene(_nextLevel);
    }

    void OnTriggerEnter(Collider col)
    {
        EntityDoorTag doorTag = col.GetComponent<EntityDoorTag>();
        if(doorTag != null) {
            doorTag.Enter(DoLoad);
        }
    }
}
