// Stand-in for the Unity engine: global pseudo-random numbers.
using System;

namespace UnityEngine
{
  public static class Random
  {
    private static readonly object gate = new object();
    private static System.Random rng = new System.Random();

    public static void InitState(int seed)
    {
      lock (gate) rng = new System.Random(seed);
    }

    private static double Next01()
    {
      lock (gate) return rng.NextDouble();
    }

    // In [0, 1].
    public static float value { get { return (float)Next01(); } }

    // In [min, max].
    public static float Range(float min, float max) { return min + (max - min) * (float)Next01(); }

    // In [min, max); min when max <= min.
    public static int Range(int min, int max)
    {
      if (max <= min) return min;
      lock (gate) return rng.Next(min, max);
    }

    public static Vector3 insideUnitSphere
    {
      get
      {
        while (true)
        {
          Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
          if (v.sqrMagnitude <= 1f) return v;
        }
      }
    }

    public static Vector3 onUnitSphere
    {
      get
      {
        while (true)
        {
          Vector3 v = insideUnitSphere;
          float m = v.sqrMagnitude;
          if (m > 1e-6f) return v / (float)Math.Sqrt(m);
        }
      }
    }

    public static Vector2 insideUnitCircle
    {
      get
      {
        while (true)
        {
          Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
          if (v.sqrMagnitude <= 1f) return v;
        }
      }
    }
  }
}
