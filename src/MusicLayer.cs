/*
 * Asset describing a music layer, exposing only its priority.
 */
using UnityEngine;

[PersistentScriptableObject]
public class MusicLayer : ScriptableObject
{
    [SerializeField]
    int _prio;

    public int Prio
    {
        get {
            return _prio;
        }
    }
}
