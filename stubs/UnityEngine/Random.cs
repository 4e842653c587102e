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

  }
}
