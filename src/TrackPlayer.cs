/*
 * Plays one MusicSong at a time on a single AudioSource. The component enables itself only while a
 * song is active, so Update can drive the song's fades. PlaySong stops any current song at once
 * and starts the new one at the stored music volume. StopSong either stops instantly or asks the
 * song to fade out; Update then clears the song when it reports it is finished. Setting Volume
 * stores the level, applies it scaled by the song's volume, and updates the song's BaseVolume so
 * fades use it.
 */
using UnityEngine;

public class TrackPlayer : MonoBehaviour {
  public float Volume {
    get { return musicVolume; }
    set {
      if (currentSong != null) {
        _audioSource.volume = value * currentSong.SongVolume;
      } else {
        _audioSource.volume = value;
      }
      musicVolume = value;
      if (currentSong != null) {
        currentSong.BaseVolume = value;
      }
    }
  }

  public MusicSong CurrentSong {
    get { return currentSong; }
  }

  public AudioSource AudioSource {
    get { return _audioSource; }
  }

  public void PlaySong(MusicSong song, float fadeTime = 0, float startTime = 0) {
    // Stops the previous song immediately, so two songs never share the source.
    StopSong(0);
    currentSong = song;
    currentSong.StartSong(_audioSource, musicVolume, fadeTime, startTime);
    enabled = true;
  }

  private void Update() {
    if (currentSong != null) {
      if (!currentSong.Update()) {
        currentSong = null;
        enabled = false;
      }
    }
  }

  public void StopSong(float fadeTime = 0) {
    if (fadeTime == 0) {
      _audioSource.Stop();
      currentSong = null;
      enabled = false;
    } else if (currentSong != null) {
      currentSong.FadeOut(fadeTime);
    }
  }

  [SerializeField]
  private AudioSource _audioSource;
  
  private MusicSong currentSong = null;
  private float musicVolume = 0.8f;

  private void Awake() {
    if (_audioSource == null) {
      _audioSource = gameObject.AddComponent<AudioSource>();
    }
    // The source ignores the listener volume, so the music level is set only through Volume. Loop
    // is a default that SongPart.Play overrides for each song.
    _audioSource.playOnAwake = false;
    _audioSource.ignoreListenerVolume = true;
    _audioSource.bypassEffects = true;
    _audioSource.loop = true;
  }
} // TrackPlayer
