// Stand-in for the Unity engine: rotation quaternion.
using System;

namespace UnityEngine
{
  // Rotations follow the usual Hamilton algebra, v' = q v q^-1. With Unity's axes (x right, y up,
  // z forward) a positive angle about +y turns forward (0,0,1) toward right (1,0,0).
  [Serializable]
  public struct Quaternion
  {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
      // t = 2 (q.xyz x v); v' = v + w t + q.xyz x t
      float tx = 2f * (q.y * v.z - q.z * v.y);
      float ty = 2f * (q.z * v.x - q.x * v.z);
      float tz = 2f * (q.x * v.y - q.y * v.x);
      return new Vector3(
        v.x + q.w * tx + (q.y * tz - q.z * ty),
        v.y + q.w * ty + (q.z * tx - q.x * tz),
        v.z + q.w * tz + (q.x * ty - q.y * tx));
    }

    public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

    public static Quaternion Inverse(Quaternion q)
    {
      float n = Dot(q, q);
      if (n < 1e-20f) return identity;
      return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    public static Quaternion Normalize(Quaternion q)
    {
      float m = (float)Math.Sqrt(Dot(q, q));
      if (m < 1e-6f) return identity;
      return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
      Vector3 n = axis.normalized;
      if (n.sqrMagnitude == 0f) return identity;
      double half = angle * Mathf.Deg2Rad * 0.5;
      float s = (float)Math.Sin(half);
      return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
    }

    // Degrees; applied around z first, then x, then y.
    public static Quaternion Euler(float x, float y, float z)
    {
      return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }

    // Rotation taking Vector3.forward to forward, with its up as close as possible to upwards.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
      Vector3 f = forward.normalized;
      if (f.sqrMagnitude == 0f) return identity;
      Vector3 r = Vector3.Cross(upwards, f);
      if (r.sqrMagnitude < 1e-12f) r = Vector3.Cross(Mathf.Abs(f.x) < 0.9f ? Vector3.right : Vector3.up, f);
      r.Normalize();
      Vector3 u = Vector3.Cross(f, r);
      return FromBasis(r, u, f);
    }

    public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

    // Quaternion of the rotation matrix whose columns are the images of x, y and z.
    private static Quaternion FromBasis(Vector3 c0, Vector3 c1, Vector3 c2)
    {
      float m00 = c0.x, m10 = c0.y, m20 = c0.z;
      float m01 = c1.x, m11 = c1.y, m21 = c1.z;
      float m02 = c2.x, m12 = c2.y, m22 = c2.z;
      float tr = m00 + m11 + m22;
      Quaternion q;
      if (tr > 0f)
      {
        float s = (float)Math.Sqrt(tr + 1f) * 2f;
        q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
      }
      else if (m00 > m11 && m00 > m22)
      {
        float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
        q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
      }
      else if (m11 > m22)
      {
        float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
        q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
      }
      else
      {
        float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
        q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
      }
      return Normalize(q);
    }
  }
}
