/*
 * A song asset: one SongPart clip plus a volume, an optional display name and a list of friend
 * songs. StartSong binds an AudioSource, starts the clip at an offset and either sets full volume
 * or begins a fade-in. The owner must then call Update every frame to advance fades. Update
 * returns false once a fade-out has finished and the source is stopped. SongPart reports playback
 * time from the source's sample position, and switches to a Stopwatch clock once the source
 * reports it is not playing.
 */
using UnityEngine;
using System;
using Stopwatch = System.Diagnostics.Stopwatch;
[PersistentScriptableObject]
public class MusicSong : ScriptableObject {

  [Serializable]
  public class SongPart {
    public AudioClip Clip {
      get { return _clip; }
    }

    public AudioSource CurrentSource {
      get { return currentSource; }
    }

    /// <summary>
    /// A positive offset delays the start, zero starts from the beginning, and a negative offset
    /// starts partway in. Example: -2 on a 44100 Hz clip seeks to sample 88200.
    /// </summary>
    public void Play(AudioSource source, float timeOffset) {
      var clip = Clip;
      source.clip = clip;
      source.loop = _loop;
      if (timeOffset == 0) {
        source.Play();
        source.timeSamples = 0;
      } else if (timeOffset > 0) {
        source.PlayDelayed(timeOffset);
      } else {
        source.Play();
        source.timeSamples = (int)(-timeOffset * clip.frequency);
      }

      // Converts a sample count to seconds for CurrentTime.
      sampleScale = 1f / clip.frequency;
      currentSource = source;
      // Resets the clock so CurrentTime reads the new source again.
      auxiliaryStarted = false;
    }

    private float AuxiliaryTime {
      get {
        return auxTimeOff + (float)((Stopwatch.GetTimestamp() - auxStartTime) * auxFreq);
      }
    }

    /// <summary>
    /// While the source plays, each read records the sample time and a Stopwatch timestamp. Once
    /// the source stops playing, later reads extrapolate from the last recorded pair until the next
    /// Play.
    /// </summary>
    public float CurrentTime {
      get {
        if (!auxiliaryStarted) {
          if (!currentSource.isPlaying) {
            auxiliaryStarted = true;
            // Converts Stopwatch ticks to seconds.
            auxFreq = 1.0 / System.Diagnostics.Stopwatch.Frequency;
            return AuxiliaryTime;
          }
          auxStartTime = System.Diagnostics.Stopwatch.GetTimestamp();
          auxTimeOff = currentSource.timeSamples * sampleScale;
          return auxTimeOff;
        }
        return AuxiliaryTime;
      }
    }


    [SerializeField]
    private AudioClip _clip;
    [SerializeField]
    private bool _loop = true;

    private AudioSource currentSource = null;
    private long auxStartTime;
    private double auxFreq;
    private float auxTimeOff;
    private float sampleScale = 1;
    private bool auxiliaryStarted = false;
  } // MusicSong.SongPart

  public bool HasFriend(MusicSong song) {
    return Array.IndexOf(_friendSongs, song) != -1;
  }
  
  public float BaseVolume {
    get { return baseVolume; }
    set { baseVolume = value; }
  }
  
  public float SongVolume {
    get { return _songVolume; }
  }

  public float CurrentTime {
    get { return _songClip.CurrentTime; }
  }

  public string SongName {
    get {
      return !string.IsNullOrEmpty(_songName) ? _songName : name;
    }
  }

  public AudioSource Source {
    get { return source; }
  }


  public void LoadAudioData() {
    if (_songClip != null && _songClip.Clip != null) {
      _songClip.Clip.LoadAudioData();
    }
  }

  public void StartSong(AudioSource source, float volume = 1,
      float fadeTime = 0, float startTime = 0) {
    this.source = source;
    _songClip.Play(source, startTime);
    // Stored so later fades scale by the caller's volume.
    baseVolume = volume;

    if (fadeTime == 0) {
      fadingType = FadeEnum.NotFading;
      source.volume = volume * _songVolume;
    } else {
      fadingType = FadeEnum.FadingIn;
      source.volume = 0;
      fadeTimer = fadeTime;
      // fadeScale makes fadeTimer * fadeScale run from 1 to 0. Example: a 2 s fade after 0.5 s
      // gives 1.5 * 0.5 = 0.75.
      fadeScale = 1f / fadeTime;
    }
  }

  public void FadeOut(float time) {
    fadeTimer = time;
    // The fade-out ramps from baseVolume * _songVolume down to 0, starting on the next Update.
    fadeScale = 1f / time;

    fadingType = FadeEnum.FadingOut;
  }

  public bool Update() {
    if (fadingType == FadeEnum.FadingOut) {
      fadeTimer -= Time.deltaTime;
      // Clamped so the volume never goes negative once the timer passes zero.
      float volume = Mathf.Max(0, fadeTimer * fadeScale);
      source.volume = volume * baseVolume * _songVolume;
      // Returning false tells the caller the song is finished and the source is already stopped
      // and cleared.
      if (fadeTimer < 0) {
        source.Stop();
        source.clip = null;
        return false;
      }
    }
    else if (fadingType == FadeEnum.FadingIn && fadeTimer > 0) {
      fadeTimer -= Time.deltaTime;
      float volume = 1 - Mathf.Max(0, fadeTimer * fadeScale);
      source.volume = volume * baseVolume * _songVolume;
    }
    return true;
  }


  private AudioSource source;
  [SerializeField]
  private SongPart _songClip;
  [SerializeField]
  private MusicSong[] _friendSongs;
  [SerializeField]
  private float _songVolume = 1;
  [SerializeField]
  private string _songName;

  private float baseVolume = 1;

  private float fadeTimer = 0;
  private float fadeScale = 1;
  private enum FadeEnum {
    NotFading,
    FadingIn,
    FadingOut,
  }
  private FadeEnum fadingType = FadeEnum.NotFading;
} // MusicSong
