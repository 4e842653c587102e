/*
 * An ISound that forwards every operation to a BasicSoundData holding the clip and context object.
 * The owning SoundPlayer is passed along where playback or stopping needs it. Play starts the
 * sound fresh, while PlayQueued hands over another sound for this one to follow. FreeSource passes
 * through data's answer about releasing an AudioSource.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Sound {
public class BasicSound : ISound {

  public BasicSound(SoundPlayer owner, SoundClip clip, object ctx) {
    this.owner = owner;
    data.clip = clip;
    data.sndContext = ctx;
  }


  // Start playing from start
  public void Play() {
    // A null predecessor means nothing to queue behind, so playback starts directly.
    data.Play(this, owner, null);
  }

  // Queue after another sound
  public void PlayQueued(ISound otherSound) {
    data.Play(this, owner, otherSound);
  }

  public void Pause() {
    data.Pause();
  }

  // Stop the audio and release resources
  public void Stop() {
    data.Stop(owner);
  }

  public SoundClip CurrentClip {
    get { return data.clip; }
  }

  public bool FreeSource(AudioSource src, bool forced) {
    return data.FreeSource(src, forced);
  }

  public float Volume {
    get { return data.Volume; }
    set { data.Volume = value; }
  }

  public float Pitch {
    get { return data.Pitch; }
    set { data.Pitch = value; }
  }

  public float CurrentTime {
    get { return data.CurrentTime; }
  }

  public float ClipLength {
    get { return data.ClipLength; }
  }

  public bool IsPlaying { get { return data.IsPlaying; } }

  public void SetPosition(Vector3 pos) {
    data.SetPos(pos);
  }


  private SoundPlayer owner;
  private BasicSoundData data = new BasicSoundData(1, 1);
} // BasicSound
} // Sound
