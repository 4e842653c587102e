// Stand-in for the Unity engine: color gradient made of color keys and alpha keys.
using System;

namespace UnityEngine
{
  [Serializable]
  public struct GradientColorKey
  {
    public Color color;
    public float time;

    public GradientColorKey(Color col, float time) { color = col; this.time = time; }
  }

  [Serializable]
  public struct GradientAlphaKey
  {
    public float alpha;
    public float time;

    public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
  }

  [Serializable]
  public class Gradient
  {
    [SerializeField] private GradientColorKey[] m_ColorKeys;
    [SerializeField] private GradientAlphaKey[] m_AlphaKeys;

    public Gradient()
    {
      m_ColorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
      m_AlphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
    }

    public GradientColorKey[] colorKeys
    {
      get { return m_ColorKeys != null ? (GradientColorKey[])m_ColorKeys.Clone() : new GradientColorKey[0]; }
      // Any number of keys is kept, whereas a Unity gradient holds at most eight color and eight
      // alpha keys.
      set { m_ColorKeys = SortedCopy(value, k => k.time); }
    }

    public GradientAlphaKey[] alphaKeys
    {
      get { return m_AlphaKeys != null ? (GradientAlphaKey[])m_AlphaKeys.Clone() : new GradientAlphaKey[0]; }
      set { m_AlphaKeys = SortedCopy(value, k => k.time); }
    }

    public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
    {
      this.colorKeys = colorKeys;
      this.alphaKeys = alphaKeys;
    }

    public Color Evaluate(float time)
    {
      Color c = Color.white;
      int lo, hi;
      float t;
      if (Bracket(m_ColorKeys, k => k.time, time, out lo, out hi, out t))
      {
        Color a = m_ColorKeys[lo].color, b = m_ColorKeys[hi].color;
        c = new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, 1f);
      }
      if (Bracket(m_AlphaKeys, k => k.time, time, out lo, out hi, out t))
        c.a = m_AlphaKeys[lo].alpha + (m_AlphaKeys[hi].alpha - m_AlphaKeys[lo].alpha) * t;
      return c;
    }

    private static T[] SortedCopy<T>(T[] keys, Func<T, float> timeOf)
    {
      if (keys == null) return new T[0];
      T[] copy = (T[])keys.Clone();
      float[] times = new float[copy.Length];
      for (int i = 0; i < copy.Length; i++) times[i] = timeOf(copy[i]);
      Array.Sort(times, copy);
      return copy;
    }

    // Finds the keys just at/below (lo) and at/above (hi) time and the blend t between them;
    // clamps to the end key outside the range. Does not rely on the array being sorted.
    private static bool Bracket<T>(T[] keys, Func<T, float> timeOf, float time, out int lo, out int hi, out float t)
    {
      lo = -1; hi = -1; t = 0f;
      if (keys == null || keys.Length == 0) return false;
      for (int i = 0; i < keys.Length; i++)
      {
        float k = timeOf(keys[i]);
        if (k <= time && (lo < 0 || k >= timeOf(keys[lo]))) lo = i;
        if (k >= time && (hi < 0 || k < timeOf(keys[hi]))) hi = i;
      }
      if (lo < 0) { lo = hi; return true; }
      if (hi < 0) { hi = lo; return true; }
      float t0 = timeOf(keys[lo]), t1 = timeOf(keys[hi]);
      t = t1 > t0 ? (time - t0) / (t1 - t0) : 0f;
      return true;
    }
  }
}
