using UnityEngine;

/// <summary>
/// An audio clip with the volume it plays at.
/// </summary>
[PersistentScriptableObject]
public class SoundClip : ScriptableObject
{
    [SerializeField]
    private AudioClip _clip;
    [SerializeField]
    private float _volume = 1;

    public AudioClip Clip
    {
        get {
            return _clip;
        }
    }

    public float Volume
    {
        get {
            return _volume;
        }
    }
}
