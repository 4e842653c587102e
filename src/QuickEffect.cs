/*
 * Roots a pooled one-shot effect built from QuickEffectComp parts on it and its children. The
 * factory calls Setup with the prefab and then Enable, which places and activates the object,
 * enables every part and plays an optional sound. Each frame, parts implementing the update
 * interfaces are ticked while active. Once no part is active, the object deactivates and the
 * factory can reuse it.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickEffect : MonoBehaviour
{
  public interface IUpdatableEffect
  {
    void UpdateEffect(float dt);
    bool IsActive { get; }
  }
  public interface ILateUpdatableEffect
  {
    void LateUpdateEffect(float dt);
    bool IsActive { get; }
  }
  public struct Data
  {
    public Vector3 pos, dir;
    public BaseAnimation gfx;
    public object sndCtx;
    public Data(Vector3 pos, Vector3 dir)
    {
      this.pos = pos;
      this.dir = dir;
      this.sndCtx = null;
      this.gfx = null;
    }
    public Data(Vector3 pos, Vector3 dir, BaseAnimation gfx, object ctx)
    {
      this.pos = pos;
      this.dir = dir;
      this.gfx = gfx;
      this.sndCtx = ctx;
    }
  }

  [SerializeField] private bool _rotateToDir;
  [SerializeField] private SoundClip _snd;
  private Vector3 offset;
  private Quaternion startRot;

  private QuickEffectComp[] comps;
  private IUpdatableEffect[] updatables;
  private ILateUpdatableEffect[] lateUpdatables;

  /// <summary>
  /// Adds comp to a lazily made list if it implements T, so a part implementing both interfaces
  /// lands in both lists.
  /// </summary>
  private static void AddInterface<T>(QuickEffectComp comp, ref List<T> list)where T : class
  {
    T impl = comp as T;
    if(impl != null)
    {
      if(list == null)
        list = new List<T>();
      list.Add(impl);
    }
  }

  public void Setup(QuickEffect prefab)
  {
    // The prefab's local position becomes an offset added to every spawn position.
    offset = prefab.transform.localPosition;
    startRot = prefab.transform.localRotation;
    transform.localScale = prefab.transform.localScale;
    // Parts are gathered and initialised only on the first Setup; later reuses keep them.
    if(comps == null)
    {
      comps = GetComponentsInChildren<QuickEffectComp>();

      List<IUpdatableEffect> upd = null;
      List<ILateUpdatableEffect> lateUpd = null;
      for(int i = 0; i < comps.Length; i++)
      {
        QuickEffectComp comp = comps[i];
        comp.Init(this);
        AddInterface(comp, ref upd);
        AddInterface(comp, ref lateUpd);
      }
      if(upd != null)
        updatables = upd.ToArray();
      if(lateUpd != null)
        lateUpdatables = lateUpd.ToArray();
    }
  }

  private bool isActive;
  public bool IsActive { get { return isActive; } }

  private EffectFactory owner;
  public EffectFactory Factory { get { return owner; } }
  public void Enable(Data data, EffectFactory owner)
  {
    isActive = true;
    // Set before parts are enabled, since parts reach the factory through Factory during DoEnable.
    this.owner = owner;
    transform.position = data.pos + offset;
    if(_rotateToDir)
    {
      // LookRotation needs a non-zero dir; the prefab rotation is then applied in the facing's own
      // frame.
      transform.localRotation = Quaternion.LookRotation(data.dir, Vector3.up) * startRot;
    }

    // Reactivation restarts Update and LateUpdate, which Disable had stopped.
    gameObject.SetActive(true);
    for(int i = 0; i < comps.Length; i++)
    {
      comps[i].Enable(data);
    }
    if(_snd != null)
    {
      SoundPlayer.Instance.PlayPositionedSound(_snd, data.pos, data.sndCtx);
    }
  }
  private void Disable()
  {
    gameObject.SetActive(false);
    isActive = false;
  }

  private void Update()
  {
    if(isActive)
    {
      if(updatables != null)
      {
        float dt = Time.deltaTime;
        for(int i = updatables.Length - 1; i >= 0; i--)
        {
          IUpdatableEffect upd = updatables[i];
          if(upd.IsActive)
            upd.UpdateEffect(dt);
        }
      }

      // Any active part keeps the effect alive; parts without updates end only by disabling
      // themselves, as the combined and random parts do in DoEnable.
      for(int i = comps.Length - 1; i >= 0; i--)
      {
        if(comps[i].IsActive)
          return;
      }

      // With no active part left, the object is deactivated and becomes reusable.
      Disable();
    }
  }
  private void LateUpdate()
  {
    if(isActive && lateUpdatables != null)
    {
      float dt = Time.deltaTime;
      for(int i = lateUpdatables.Length - 1; i >= 0; i--)
      {
        ILateUpdatableEffect upd = lateUpdatables[i];
        if(upd.IsActive)
          upd.LateUpdateEffect(dt);
      }
    }
  }
}
