using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : SceneTest
{
  static SoundClip Clip(string name, float seconds)
  {
    return Asset<SoundClip>(name, "_clip", AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false), "_volume", 1f);
  }

  static AudioSource[] Playing()
  {
    return Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).ToArray();
  }

  /// A quick effect's sound plays on a pooled source at the effect's position.
  [Fact]
  public void QuickEffectSoundPlaysAtItsPosition()
  {
    QuickEffect fx = Add<QuickEffect>(Host.Prefab("Fx"), "_snd", Clip("boom", 1));
    EffectFactory.Instance.PlayEffect(fx, new Vector3(3, 0, 1), Vector3.forward);
    Host.Step(0.1f);
    AudioSource src = Assert.Single(Playing());
    Assert.Equal("boom", src.clip.name);
    Assert.True(src.transform.position == new Vector3(3, 0, 1));
  }

  /// A BaseEffect's sound follows its target and stops with the effect, unless it is free.
  [Fact]
  public void EffectSoundFollowsTargetAndStopsWithIt()
  {
    SoundClip clip = Clip("hum", 5);
    GameObject t = Make("T");
    t.SetActive(true);
    BaseEffect.Data data = new BaseEffect.Data(t.transform);
    EffectFactory.EffectTag tied = EffectFactory.Instance.StartEffect(Add<BaseEffect>(Host.Prefab("A"), "_snd", clip), data);
    EffectFactory.EffectTag free = EffectFactory.Instance.StartEffect(Add<BaseEffect>(Host.Prefab("B"), "_snd", clip, "_freeSound", true), data);
    t.transform.position = new Vector3(2, 0, 0);
    Host.Step(0.1f);
    Assert.Equal(2, Playing().Length);
    Assert.All(Playing(), a => Assert.True(a.transform.position == t.transform.position));
    tied.Stop();
    free.Stop();
    Host.Step(0.1f);
    Assert.Single(Playing());
  }

  /// With more sounds than sources, a finished sound gives its source up first, even when not the
  /// oldest, and a playing one is cut, oldest first, only when none is free.
  [Fact]
  public void FinishedSoundsGiveUpSourcesFirst()
  {
    SoundPlayer sp = SoundPlayer.Instance;
    Host.Set(sp, "_sources", 2);
    Transform t = Make("T").transform;
    ISound b = sp.CreateTransformSound(Clip("b", 5), t, true, null);
    ISound a = sp.CreateTransformSound(Clip("a", 0.1f), t, true, null);
    Run(0.25f);
    Assert.False(a.IsPlaying);
    ISound c = sp.CreateTransformSound(Clip("c", 5), t, true, null);
    Assert.True(b.IsPlaying && c.IsPlaying);
    ISound d = sp.CreateTransformSound(Clip("d", 5), t, true, null);
    Assert.False(b.IsPlaying);
    Assert.True(c.IsPlaying && d.IsPlaying);
  }

  /// A sound queued after a pitched one starts the moment that one ends.
  [Fact]
  public void QueuedSoundStartsWhenPitchedSoundEnds()
  {
    Transform t = Make("T").transform;
    ISound first = SoundPlayer.Instance.CreateTransformSound(Clip("a", 1), t, true, null);
    first.Pitch = 2;
    ISound next = SoundPlayer.Instance.CreateTransformSound(Clip("b", 1), t, false, null);
    next.PlayQueued(first);
    Run(0.75f);
    Assert.False(first.IsPlaying);
    Assert.Equal(0.25f, next.CurrentTime, 3);
  }

  /// A channel volume is written through the dB curve scaled by its baseVolume and reads back the
  /// same from a fresh state; an unknown channel reads 0.
  [Fact]
  public void ChannelVolumeRoundTripsThroughCurve()
  {
    UnityEngine.Audio.AudioMixer mixer = new UnityEngine.Audio.AudioMixer();
    SoundPlayerData.ChannelMap map = new SoundPlayerData.ChannelMap { channel = "music",
      data = new SoundPlayerData.ChannelData { volumeVar = "mv", baseVolume = 0.5f } };
    SoundPlayerData d = Asset<SoundPlayerData>("spd", "_mainMixer", mixer, "_volumeDbCurve", AnimationCurve.Linear(0, -80, 1, 0),
      "_channels", new[] { map });
    d.MakeState().SetChannelVolume("music", 0.8f);
    float db;
    mixer.GetFloat("mv", out db);
    Assert.Equal(-48f, db, 2);
    Assert.Equal(0.8f, d.MakeState().GetChannelVolume("music"), 3);
    Assert.Equal(0f, d.MakeState().GetChannelVolume("fx"));
  }

  /// SoundLoader loads clips from Resources/Sounds and caches a missing clip as null.
  [Fact]
  public void LoaderCachesClipsAndMisses()
  {
    AudioClip clip = AudioClip.Create("x", 10, 1, 1000, false);
    Host.AddResource("Sounds/SoundTests.hit", clip);
    Assert.Same(clip, SoundLoader.GetClip("SoundTests.hit"));
    Assert.Null(SoundLoader.GetClip("SoundTests.miss"));
    Host.AddResource("Sounds/SoundTests.miss", clip);
    Assert.Null(SoundLoader.GetClip("SoundTests.miss"));
  }

  /// The sine tone writes its wave form into the buffer, copying left to right in stereo, and
  /// carries its phase on to the next buffer, wrapping it into one period as it goes.
  [Fact]
  public void SineToneFillsBuffers()
  {
    GameObject go = Make("Tone");
    Activate(Add<SoundSineTone>(go, "_waveForm", AnimationCurve.Linear(0, 0, 1, 1), "_freq", 6000f));
    Assert.Equal(new[] { 0.125f, 0.125f, 0.25f, 0.25f }, Host.FilterAudio(go, 2, 2));
    Assert.Equal(new[] { 0.375f, 0.5f, 0.625f, 0.75f, 0.875f, 0, 0.125f, 0.25f }, Host.FilterAudio(go, 8, 1));
  }
}
