// Stand-in for the Unity engine: float math helpers and 2D Perlin noise.
using System;

namespace UnityEngine
{
  public static class Mathf
  {
    public const float Deg2Rad = (float)(Math.PI / 180.0);

    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

    public static float Abs(float f) { return Math.Abs(f); }
    public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

    public static float Min(float a, float b) { return a < b ? a : b; }
    public static float Max(float a, float b) { return a > b ? a : b; }
    public static int Min(int a, int b) { return a < b ? a : b; }

    public static float Max(params float[] values)
    {
      if (values == null || values.Length == 0) return 0f;
      float m = values[0];
      for (int i = 1; i < values.Length; i++) if (values[i] > m) m = values[i];
      return m;
    }

    public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
    public static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }

    // Wraps t into [0, length).
    public static float Repeat(float t, float length)
    {
      return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
    }

    // --- 2D gradient (Perlin) noise ---

    private static readonly int[] perm = BuildPermutation();

    private static int[] BuildPermutation()
    {
      int[] p = new int[256];
      for (int i = 0; i < 256; i++) p[i] = i;
      System.Random rng = new System.Random(1337);
      for (int i = 255; i > 0; i--)
      {
        int j = rng.Next(i + 1);
        int tmp = p[i]; p[i] = p[j]; p[j] = tmp;
      }
      int[] doubled = new int[512];
      for (int i = 0; i < 512; i++) doubled[i] = p[i & 255];
      return doubled;
    }

    private static double Fade(double t) { return t * t * t * (t * (t * 6.0 - 15.0) + 10.0); }

    // Dot of one of eight gradient directions with the offset (dx, dy).
    private static double Grad(int hash, double dx, double dy)
    {
      switch (hash & 7)
      {
        case 0: return dx + dy;
        case 1: return -dx + dy;
        case 2: return dx - dy;
        case 3: return -dx - dy;
        case 4: return dx;
        case 5: return -dx;
        case 6: return dy;
        default: return -dy;
      }
    }

    // Smooth noise in about [0, 1], exactly 0.5 at integer lattice points.
    public static float PerlinNoise(float x, float y)
    {
      double fx = Math.Floor(x), fy = Math.Floor(y);
      int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255);
      double dx = x - fx, dy = y - fy;
      double u = Fade(dx), v = Fade(dy);
      int aa = perm[perm[xi] + yi], ab = perm[perm[xi] + yi + 1];
      int ba = perm[perm[xi + 1] + yi], bb = perm[perm[xi + 1] + yi + 1];
      double x1 = Lerp(Grad(aa, dx, dy), Grad(ba, dx - 1.0, dy), u);
      double x2 = Lerp(Grad(ab, dx, dy - 1.0), Grad(bb, dx - 1.0, dy - 1.0), u);
      double n = Lerp(x1, x2, v);
      return Clamp01((float)(0.5 + 0.5 * n));
    }

    private static double Lerp(double a, double b, double t) { return a + (b - a) * t; }
  }
}
