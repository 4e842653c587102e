// Stand-in for the Unity engine: audio clips, sources that keep time frame by frame, and mixers with
// exposed values. No sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
  public class AudioClip : Object
  {
    [SerializeField] int m_Samples;
    [SerializeField] int m_Frequency = 44100;

    /// <summary>
    /// Ignores channels and stream, which a Unity clip would keep.
    /// </summary>
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
    {
      AudioClip clip = new AudioClip();
      clip.name = name;
      clip.m_Samples = lengthSamples;
      clip.m_Frequency = frequency;
      return clip;
    }

    public float length { get { return (float)m_Samples / m_Frequency; } }
    public int frequency { get { return m_Frequency; } }
    /// <summary>
    /// Always true and loads nothing; Unity returns whether loading worked.
    /// </summary>
    public bool LoadAudioData() { return true; }
  }

  public class AudioSource : Behaviour
  {
    [SerializeField] AudioClip m_Clip;
    [SerializeField] float m_Volume = 1;
    [SerializeField] float m_Pitch = 1;
    [SerializeField] bool m_Loop;
    [SerializeField] bool m_PlayOnAwake = true;
    [SerializeField] bool m_IgnoreListenerVolume;
    [SerializeField] bool m_BypassEffects;
    float position;
    float delay;
    bool playing;

    public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
    public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
    public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
    public bool loop { get { return m_Loop; } set { m_Loop = value; } }
    public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
    public bool ignoreListenerVolume { get { return m_IgnoreListenerVolume; } set { m_IgnoreListenerVolume = value; } }
    public bool bypassEffects { get { return m_BypassEffects; } set { m_BypassEffects = value; } }

    /// True from Play (or PlayDelayed) until Stop, Pause or the end of a clip that does not loop.
    public bool isPlaying { get { return playing; } }

    public float time
    {
      get { return position; }
      set { position = value; }
    }

    public int timeSamples
    {
      get { return m_Clip != null ? (int)(position * m_Clip.frequency) : 0; }
      set { position = m_Clip != null ? (float)value / m_Clip.frequency : 0; }
    }

    public void Play()
    {
      PlayDelayed(0);
    }

    public void PlayDelayed(float delaySeconds)
    {
      if(m_Clip == null)
        return;
      position = 0;
      delay = delaySeconds;
      playing = true;
    }

    public void Pause() { playing = false; }

    public void Stop()
    {
      playing = false;
      position = 0;
      delay = 0;
    }

    /// <summary>
    /// Unity sends an AudioSource no Update and plays it on the audio clock; here time moves only
    /// once per frame, by deltaTime times pitch.
    /// </summary>
    void Update()
    {
      if(!playing || m_Clip == null)
        return;
      float dt = Time.deltaTime;
      if(delay > 0)
      {
        float wait = Mathf.Min(delay, dt);
        delay -= wait;
        dt -= wait;
      }
      position += dt * m_Pitch;
      if(position >= m_Clip.length)
      {
        if(m_Loop && m_Clip.length > 0)
          position = Mathf.Repeat(position, m_Clip.length);
        else
          Stop();
      }
    }
  }

  public class ParticleSystem : Component
  {
    /// Seconds of emission per cycle, and how long each particle lives.
    public float duration = 1;
    public float startLifetime = 1;
    [SerializeField] bool m_Loop = true;
    [SerializeField] uint m_RandomSeed;
    bool emitting;
    float emitTime;
    float aliveFor;

    public bool loop { get { return m_Loop; } set { m_Loop = value; } }
    public uint randomSeed { get { return m_RandomSeed; } set { m_RandomSeed = value; } }

    /// <summary>
    /// Plays no child systems, unlike Unity's default Play.
    /// </summary>
    public void Play()
    {
      emitting = true;
      emitTime = 0;
      aliveFor = startLifetime;
    }

    /// Emission stops; particles already out live on.
    public void Stop() { emitting = false; }

    public void Clear() { aliveFor = 0; }

    public bool IsAlive() { return emitting || aliveFor > 0; }

    void Update()
    {
      float dt = Time.deltaTime;
      if(emitting)
      {
        emitTime += dt;
        aliveFor = startLifetime;
        if(emitTime >= duration)
        {
          if(m_Loop)
            emitTime -= duration;
          else
            emitting = false;
        }
      }
      else
        aliveFor -= dt;
    }
  }
}

namespace UnityEngine.Audio
{
  public class AudioMixer : Object
  {
    readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

    /// <summary>
    /// Always true for any name; Unity returns false for a name the mixer does not expose.
    /// </summary>
    public bool SetFloat(string name, float value)
    {
      exposed[name] = value;
      return true;
    }

    public bool GetFloat(string name, out float value)
    {
      return exposed.TryGetValue(name, out value);
    }
  }
}
