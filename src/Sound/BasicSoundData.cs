using UnityEngine;

namespace Sound {
/// <summary>
/// State shared by the sound types: clip, volume, pitch, position and the AudioSource borrowed
/// from the SoundPlayer while playing.
/// </summary>
public class BasicSoundData {

  public SoundClip clip;
  public object sndContext;
  public AudioSource source;

  public BasicSoundData(float volume, float pitch) {
    this.volume = volume;
    this.pitch = pitch;
  }

  // Takes a source when it has none; with a playing after, starts when that one ends, its rest
  // taking less time at a higher pitch
  public void Play(ISound self, SoundPlayer owner, ISound after) {
    if (source == null) {
      source = owner.TakeSource(self);
    }
    source.clip = clip.Clip;
    source.volume = clip.Volume * volume;
    source.pitch = pitch;
    source.transform.position = pos;
    if (after != null && after.IsPlaying) {
      source.PlayDelayed((after.ClipLength - after.CurrentTime) / after.Pitch);
    } else {
      source.Play();
    }
  }

  public void Pause() {
    if (source != null) {
      source.Pause();
    }
  }

  // Stop the audio and give the source back to the owner
  public void Stop(SoundPlayer owner) {
    if (source != null) {
      source.Stop();
      owner.ReturnSource(source);
      source = null;
    }
  }

  /// <summary>
  /// Gives src up if it is this sound's source and forced is set or it no longer plays; the owner
  /// that asked keeps track of it, so it is not returned.
  /// </summary>
  public bool FreeSource(AudioSource src, bool forced) {
    if (src == source && (forced || !source.isPlaying)) {
      source.Stop();
      source = null;
      return true;
    }
    return false;
  }

  public float Volume {
    get { return volume; }
    set {
      volume = value;
      if (source != null) {
        source.volume = clip.Volume * volume;
      }
    }
  }

  public float Pitch {
    get { return pitch; }
    set {
      pitch = value;
      if (source != null) {
        source.pitch = pitch;
      }
    }
  }

  public float CurrentTime {
    get { return source != null ? source.time : 0; }
  }

  public float ClipLength {
    get { return clip != null ? clip.Clip.length : 0; }
  }

  public bool IsPlaying { get { return source != null && source.isPlaying; } }

  public void SetPos(Vector3 pos) {
    this.pos = pos;
    if (source != null) {
      source.transform.position = pos;
    }
  }


  private float volume;
  private float pitch;
  private Vector3 pos;
} // BasicSoundData
} // Sound
