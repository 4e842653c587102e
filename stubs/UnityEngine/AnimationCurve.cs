// Stand-in for the Unity engine: keyframed float curve with cubic Hermite segments.
using System;

namespace UnityEngine
{
  [Serializable]
  public struct Keyframe
  {
    public float time;
    public float value;
    public float inTangent;
    public float outTangent;

    public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

    public Keyframe(float time, float value, float inTangent, float outTangent)
    {
      this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
    }
  }

  [Serializable]
  public class AnimationCurve
  {
    [SerializeField] private Keyframe[] m_Curve;

    public AnimationCurve() { m_Curve = new Keyframe[0]; }
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    public Keyframe[] keys
    {
      get { return m_Curve != null ? (Keyframe[])m_Curve.Clone() : new Keyframe[0]; }
      set
      {
        Keyframe[] copy = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
        float[] times = new float[copy.Length];
        for (int i = 0; i < copy.Length; i++) times[i] = copy[i].time;
        Array.Sort(times, copy);
        m_Curve = copy;
      }
    }

    public float Evaluate(float time)
    {
      Keyframe[] k = m_Curve;
      if (k == null || k.Length == 0) return 0f;
      if (time <= k[0].time) return k[0].value;
      int last = k.Length - 1;
      if (time >= k[last].time) return k[last].value;
      int i = 0;
      while (i < last - 1 && time >= k[i + 1].time) i++;
      Keyframe a = k[i], b = k[i + 1];
      float dt = b.time - a.time;
      if (dt <= 0f) return b.value;
      // An infinite tangent holds the left value over the whole segment (a step).
      if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
      float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
      float h00 = 2f * s3 - 3f * s2 + 1f, h10 = s3 - 2f * s2 + s;
      float h01 = -2f * s3 + 3f * s2, h11 = s3 - s2;
      return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
    }

    public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
    {
      // With equal times this gives two keys and a zero slope, whereas Unity returns a curve of
      // one key at the start.
      float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
      return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
    }

    public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
    {
      return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
    }

    public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
    {
      return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }
  }
}
