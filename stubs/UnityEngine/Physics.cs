// Stand-in for the Unity engine: sphere colliders, ray, sphere-cast and overlap queries, and trigger
// enter messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Collider : Component
  {
    [SerializeField] bool m_Enabled = true;
    [SerializeField] bool m_IsTrigger;

    public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
    internal override bool IsOn { get { return m_Enabled; } }
  }

  public class SphereCollider : Collider
  {
    [SerializeField] float m_Radius = 0.5f;

    public float radius { get { return m_Radius; } set { m_Radius = value; } }

    internal Vector3 WorldCenter { get { return transform.position; } }

    internal float WorldRadius
    {
      get
      {
        Vector3 s = transform.lossyScale;
        return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
      }
    }
  }

  public struct RaycastHit
  {
    public Vector3 point;
    public Vector3 normal;
    public float distance;
    public Collider collider { get; internal set; }
    public Transform transform { get { return collider != null ? collider.transform : null; } }
  }

  public static class Physics
  {
    public const int DefaultRaycastLayers = ~(1 << 2);

    static readonly HashSet<Tuple<SphereCollider, SphereCollider>> touching = new HashSet<Tuple<SphereCollider, SphereCollider>>();

    static List<SphereCollider> Colliders(int layerMask)
    {
      List<SphereCollider> res = new List<SphereCollider>();
      foreach(Component c in Engine.comps)
      {
        SphereCollider s = c as SphereCollider;
        if(s != null && !s.destroyed && s.enabled && s.gameObject.IsLive && s.gameObject.activeInHierarchy
          && (layerMask & (1 << s.gameObject.layer)) != 0)
          res.Add(s);
      }
      return res;
    }

    /// Distance along the unit direction d at which a point from p meets a sphere of radius r at c;
    /// a start inside the sphere gives 0 when inside counts, else no hit.
    static bool Cast(Vector3 p, Vector3 d, Vector3 c, float r, bool insideHits, out float t)
    {
      Vector3 m = p - c;
      float b = Vector3.Dot(m, d);
      float cc = m.sqrMagnitude - r * r;
      t = 0;
      if(cc <= 0)
        return insideHits;
      float disc = b * b - cc;
      if(b > 0 || disc < 0)
        return false;
      t = -b - Mathf.Sqrt(disc);
      return true;
    }

    static RaycastHit[] CastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
    {
      Vector3 d = direction.normalized;
      List<RaycastHit> hits = new List<RaycastHit>();
      foreach(SphereCollider s in Colliders(layerMask))
      {
        Vector3 c = s.WorldCenter;
        float r = s.WorldRadius;
        float t;
        if(!Cast(origin, d, c, r + radius, radius > 0, out t) || t > maxDistance)
          continue;
        RaycastHit hit = new RaycastHit();
        hit.collider = s;
        hit.distance = t;
        if(t == 0 && radius > 0)
        {
          hit.point = origin;
          hit.normal = -d;
        }
        else
        {
          Vector3 at = origin + d * t;
          hit.normal = (at - c).normalized;
          hit.point = c + hit.normal * r;
        }
        hits.Add(hit);
      }
      return hits.ToArray();
    }

    public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
    {
      return CastAll(origin, 0, direction, maxDistance, layerMask);
    }

    public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
    {
      return CastAll(origin, radius, direction, maxDistance, layerMask);
    }

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
    {
      hitInfo = new RaycastHit();
      bool found = false;
      foreach(RaycastHit h in RaycastAll(origin, direction, maxDistance, layerMask))
      {
        if(!found || h.distance < hitInfo.distance)
          hitInfo = h;
        found = true;
      }
      return found;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
    {
      List<Collider> res = new List<Collider>();
      foreach(SphereCollider s in Colliders(layerMask))
        if(Vector3.Distance(position, s.WorldCenter) <= radius + s.WorldRadius)
          res.Add(s);
      return res.ToArray();
    }

    public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers)
    {
      List<Collider> res = new List<Collider>();
      Quaternion inv = Quaternion.Inverse(orientation);
      foreach(SphereCollider s in Colliders(layerMask))
      {
        Vector3 local = inv * (s.WorldCenter - center);
        Vector3 closest = new Vector3(Mathf.Clamp(local.x, -halfExtents.x, halfExtents.x),
          Mathf.Clamp(local.y, -halfExtents.y, halfExtents.y), Mathf.Clamp(local.z, -halfExtents.z, halfExtents.z));
        if(Vector3.Distance(local, closest) <= s.WorldRadius)
          res.Add(s);
      }
      return res.ToArray();
    }

    /// Sends OnTriggerEnter to both objects when a pair with a trigger starts to overlap.
    internal static void UpdateTriggers()
    {
      List<SphereCollider> all = Colliders(~0);
      HashSet<Tuple<SphereCollider, SphereCollider>> now = new HashSet<Tuple<SphereCollider, SphereCollider>>();
      List<Tuple<SphereCollider, SphereCollider>> entered = new List<Tuple<SphereCollider, SphereCollider>>();
      for(int i = 0; i < all.Count; i++)
      {
        for(int j = i + 1; j < all.Count; j++)
        {
          SphereCollider a = all[i], b = all[j];
          if((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject)
            continue;
          if(Vector3.Distance(a.WorldCenter, b.WorldCenter) >= a.WorldRadius + b.WorldRadius)
            continue;
          Tuple<SphereCollider, SphereCollider> pair = Tuple.Create(a, b);
          now.Add(pair);
          if(!touching.Contains(pair))
            entered.Add(pair);
        }
      }
      touching.Clear();
      touching.UnionWith(now);
      foreach(Tuple<SphereCollider, SphereCollider> pair in entered)
      {
        Tell(pair.Item1, pair.Item2);
        Tell(pair.Item2, pair.Item1);
      }
    }

    static void Tell(Collider self, Collider other)
    {
      if(!self || !other || !self.gameObject.activeInHierarchy)
        return;
      foreach(Component c in self.gameObject.components.ToArray())
        if(c.awoken && !c.destroyed)
          Engine.Send(c, "OnTriggerEnter", other);
    }

    internal static void Clear() { touching.Clear(); }
  }
}
