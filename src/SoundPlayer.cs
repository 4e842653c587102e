using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays positioned and following sounds over a fixed pool of AudioSources, lent to sounds while
/// they play.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    [SerializeField]
    private int _sources = 8;

    AudioSource[] sources;
    ISound[] holders;
    // Indices of taken sources, oldest first.
    List<int> taken = new List<int>();
    TransformSound[] transformSounds;

    static SoundPlayer instance = null;
    public static SoundPlayer Instance
    {
        get {
            if (instance == null) {
                // Made under the system root, so it is kept across scene loads.
                instance = SystemRoot.FindOrMakeSystemObject<SoundPlayer>("SoundPlayer", false);
            }

            return instance;
        }
    }

    /// <summary>
    /// Built on first need rather than in Awake, which runs before the serialized size is set.
    /// </summary>
    void MakePools()
    {
        sources = new AudioSource[_sources];
        holders = new ISound[_sources];
        transformSounds = new TransformSound[_sources];
        for (int i = 0; i < _sources; ++i) {
            // Each source has its own object, since a TransformSound moves the source's transform.
            var obj = new GameObject("SoundSource");
            obj.transform.parent = transform;
            sources[i] = obj.AddComponent<AudioSource>();

            transformSounds[i] = gameObject.AddComponent<TransformSound>();
            // A TransformSound is free only while disabled.
            transformSounds[i].Free();
        }
    }

    AudioSource GiveSource(int index, ISound holder)
    {
        holders[index] = holder;
        taken.Remove(index);
        taken.Add(index);
        return sources[index];
    }

    /// <summary>
    /// Hands out a free source; failing that, one a sound that no longer plays gives up; failing
    /// that, the oldest taken source, forced from its sound.
    /// </summary>
    public AudioSource TakeSource(ISound holder)
    {
        if (sources == null) {
            MakePools();
        }

        for (int i = 0; i < sources.Length; ++i) {
            if (holders[i] == null) {
                return GiveSource(i, holder);
            }
        }

        for (int i = 0; i < taken.Count; ++i) {
            int index = taken[i];
            if (holders[index].FreeSource(sources[index], false)) {
                return GiveSource(index, holder);
            }
        }

        int oldest = taken[0];
        holders[oldest].FreeSource(sources[oldest], true);
        return GiveSource(oldest, holder);
    }

    public void ReturnSource(AudioSource src)
    {
        int index = System.Array.IndexOf(sources, src);
        holders[index] = null;
        taken.Remove(index);
    }

    /// <summary>
    /// Returns a free pooled TransformSound, or null when all are in use.
    /// </summary>
    public TransformSound GetFreeTransformSound()
    {
        if (sources == null) {
            MakePools();
        }

        for (int i = 0; i < transformSounds.Length; ++i) {
            if (transformSounds[i].IsFree) {
                return transformSounds[i];
            }
        }
        return null;
    }

    public ISound CreateTransformSound(SoundClip clip, Transform target, bool play, object ctx)
    {
        var snd = new Sound.TransformingSound(this, clip, target, ctx);
        if (play) {
            snd.Play();
        }
        return snd;
    }

    public void PlayPositionedSound(SoundClip clip, Vector3 pos, object ctx)
    {
        var snd = new Sound.BasicSound(this, clip, ctx);
        snd.SetPosition(pos);
        snd.Play();
    }
}
