using System.Linq;
using UnityEngine;
using Xunit;

public class MusicTests : SceneTest
{
  static MusicSong Song(string name, params MusicSong[] friends)
  {
    MusicSong.SongPart part = new MusicSong.SongPart();
    Host.Set(part, "_clip", AudioClip.Create(name, 441000, 1, 44100, false));
    return Asset<MusicSong>(name, "_songClip", part, "_friendSongs", friends);
  }

  static MusicLayer Play(string song, int prio)
  {
    MusicLayer layer = Asset<MusicLayer>("L" + prio, "_prio", prio);
    Activate(Add<MusicActivator>(Make("A"), "_song", Song(song), "_layer", layer, "_playOnActivate", true));
    return layer;
  }

  static string Heard()
  {
    return Object.FindObjectsOfType<AudioSource>().Single(a => a.isPlaying).clip.name;
  }

  /// A MusicActivator plays its song through the music player when it is enabled.
  [Fact]
  public void ActivatorPlaysSong()
  {
    Play("theme", 1);
    Host.Step(0.1f);
    Assert.Equal("theme", MusicPlayer.Instance.CurrentSong.name);
    Assert.Equal("theme", Heard());
  }

  /// A higher layer's song is heard and a lower one's only stored; stopping the top layer resumes
  /// the highest one left with its own song.
  [Fact]
  public void HighestLayerIsHeard()
  {
    Play("low", 1);
    MusicLayer top = Play("top", 5);
    Play("mid", 3);
    Host.Step(0.1f);
    Assert.Equal("top", Heard());
    MusicSelector.Instance.StopLayer(top);
    Host.Step(0.1f);
    Assert.Equal("mid", Heard());
  }

  /// A friend song cross-fades in from the old song's time over 60% of the fade time, and the old
  /// one stops once faded out.
  [Fact]
  public void FriendSongKeepsTime()
  {
    MusicSong b = Song("b");
    MusicSong a = Song("a", b);
    MusicPlayer.Instance.PlaySong(a);
    Run(1f);
    MusicPlayer.Instance.PlaySong(b, 1f);
    Assert.Equal(1f, b.Source.time, 2);
    Run(0.75f);
    Assert.Equal(0.8f, b.Source.volume, 3);
    Assert.False(a.Source.isPlaying);
  }

  /// A track fades its song in and out at the song's volume, and drops it once faded out.
  [Fact]
  public void TrackFadesSongInAndOut()
  {
    TrackPlayer tp = Activate(Add<TrackPlayer>(Make("T")));
    MusicSong s = Song("s");
    Host.Set(s, "_songVolume", 0.5f);
    tp.PlaySong(s, 1f);
    Assert.Equal(0f, tp.AudioSource.volume);
    Run(0.5f);
    Assert.Equal(0.2f, tp.AudioSource.volume, 3);
    Run(0.5f);
    Assert.Equal(0.4f, tp.AudioSource.volume, 3);
    tp.StopSong(1f);
    Run(0.5f);
    Assert.Equal(0.2f, tp.AudioSource.volume, 3);
    Assert.Same(s, tp.CurrentSong);
    Run(0.6f);
    Assert.Null(tp.CurrentSong);
    Assert.False(tp.AudioSource.isPlaying);
  }
}
