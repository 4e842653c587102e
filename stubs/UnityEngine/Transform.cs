// Stand-in for the Unity engine: position, rotation and scale in a parent hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
  public class Transform : Component
  {
    internal Vector3 localPos = Vector3.zero;
    internal Quaternion localRot = Quaternion.identity;
    internal Vector3 localScl = Vector3.one;
    Transform parentTf;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
    public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
    public Vector3 localScale { get { return localScl; } set { localScl = value; } }

    public Transform root { get { return parentTf == null ? this : parentTf.root; } }
    public int childCount { get { return children.Count; } }
    public Transform GetChild(int index) { return children[index]; }

    public Transform parent
    {
      get { return parentTf; }
      set { SetParent(value, true); }
    }

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
      Vector3 pos = position;
      Quaternion rot = rotation;
      Vector3 scale = lossyScale;
      if(parentTf != null)
        parentTf.children.Remove(this);
      parentTf = p;
      if(p != null)
        p.children.Add(this);
      if(worldPositionStays)
      {
        rotation = rot;
        position = pos;
        Vector3 ps = p != null ? p.lossyScale : Vector3.one;
        localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
      }
    }

    static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

    public Vector3 lossyScale
    {
      get { return parentTf == null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl); }
    }

    public Vector3 position
    {
      get { return parentTf == null ? localPos : parentTf.TransformPoint(localPos); }
      set { localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
      get { return parentTf == null ? localRot : parentTf.rotation * localRot; }
      set { localRot = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
    }

    public Vector3 forward
    {
      get { return rotation * Vector3.forward; }
      set { rotation = Quaternion.LookRotation(value); }
    }

    public Vector3 right { get { return rotation * Vector3.right; } }

    public Vector3 TransformPoint(Vector3 p)
    {
      Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
      return parentTf == null ? local : parentTf.TransformPoint(local);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
      Vector3 q = parentTf == null ? p : parentTf.InverseTransformPoint(p);
      q = Quaternion.Inverse(localRot) * (q - localPos);
      return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
    }

    public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

    public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

    public void LookAt(Vector3 worldPosition, Vector3 worldUp)
    {
      Vector3 d = worldPosition - position;
      if(d.sqrMagnitude > 0)
        rotation = Quaternion.LookRotation(d, worldUp);
    }

    /// Turns about an axis in the object's own space, as Unity's default does.
    public void Rotate(Vector3 axis, float angle)
    {
      localRot = localRot * Quaternion.AngleAxis(angle, axis);
    }
  }
}
