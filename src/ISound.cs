/*
 * Declares a playable sound handle with playback control, queuing, positioning, volume and pitch,
 * playback state, and releasing an audio source.
 */
using UnityEngine;
using UnityEngine.Audio;

public interface ISound {
  void Play ();
  void PlayQueued (ISound otherSound);
  void Pause ();
  void Stop ();
  void SetPosition (Vector3 pos);

  SoundClip CurrentClip { get; }
  float Volume { get; set; }
  float Pitch { get; set; }
  float CurrentTime { get; }
  float ClipLength { get; }
  bool IsPlaying { get; }

  bool FreeSource(AudioSource src, bool forced);
}
