/*
 * Pools effect instances per prefab. StartEffect and PlayEffect look up the instances made from a
 * prefab, drop destroyed ones, and reuse an inactive one or else instantiate a new one under a
 * lazily made child root, then Setup and Enable it. Long-running BaseEffects are handed back as
 * EffectTags kept in activeTags, so a caller can stop its own run, and FreeEffect detaches tags
 * from an instance. Quick effects are fire-and-forget and return nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectFactory : MonoBehaviour
{
  public class EffectTag
  {
    protected BaseEffect effect;
    public EffectTag(BaseEffect effect){this.effect = effect;}

    /// <summary>
    /// A tag reports active until it is stopped or cleared.
    /// </summary>
    public bool IsActive{get{return effect != null;}}

    protected void DoClear()
    {
      effect = null;
    }

    public virtual void Stop()
    {
      // The effect is nulled before Stop, so a repeat call, or one made during e.Stop, finds
      // nothing to stop.
      BaseEffect e = effect;
      effect = null;

      if(e != null)
        e.Stop();
    }
  }

  private class RealEffectTag : EffectTag
  {
    private EffectFactory owner;
    public RealEffectTag(BaseEffect effect, EffectFactory owner) : base(effect){this.owner = owner;}

    public BaseEffect Effect{get{return effect;}}

    public void Clear()
    {
      DoClear();
    }

    public override void Stop()
    {
      // The owner is nulled first, so a tag leaves activeTags at most once.
      EffectFactory o = owner;
      owner = null;

      if(o != null)
        o.activeTags.Remove(this);

      base.Stop();
    }
  }

  private Transform savedEffectRoot;
  private Transform EffectRoot
  {
    get
    {
      // Recreated if the root object has been destroyed, since Unity compares destroyed objects
      // equal to null.
      if(savedEffectRoot == null)
        savedEffectRoot = MakeRoot("Effects");
      return savedEffectRoot;
    }
  }
  private Transform savedQuickEffectRoot;
  private Transform QuickEffectRoot
  {
    get
    {
      if(savedQuickEffectRoot == null)
        savedQuickEffectRoot = MakeRoot("QuickEffects");
      return savedQuickEffectRoot;
    }
  }

  private Transform MakeRoot(string name)
  {
    GameObject go = new GameObject(name);
    Transform t = go.transform;
    // The identity local transform makes the root coincide with the factory object.
    t.parent = transform;
    t.localPosition = Vector3.zero;
    t.localRotation = Quaternion.identity;
    t.localScale = Vector3.one;
    return t;
  }

  private static EffectFactory instance;
  public static EffectFactory Instance
  {
    get
    {
      if(instance == null)
        instance = SystemRoot.FindOrMakeSystemObject<EffectFactory>("EffectFactory", true);
      return instance;
    }
  }

  private List<RealEffectTag> activeTags = new List<RealEffectTag>();
  private EffectTag AddEffectTag(BaseEffect effect)
  {
    RealEffectTag et = new RealEffectTag(effect, this);
    activeTags.Add(et);
    return et;
  }
  public void FreeEffect(BaseEffect effect)
  {
    // Walks backwards so RemoveAt doesn't shift unvisited entries; each tag pointing at the
    // instance is cleared, so its holder sees IsActive false.
    for(int i = activeTags.Count - 1; i >= 0; i--)
    {
      if(activeTags[i].Effect == effect)
      {
        activeTags[i].Clear();
        activeTags.RemoveAt(i);
      }
    }
  }

  private Dictionary<BaseEffect, List<BaseEffect>> currentEffects = new Dictionary<BaseEffect, List<BaseEffect>>();
  public EffectTag StartEffect(BaseEffect effect, BaseEffect.Data data)
  {
    List<BaseEffect> list;
    if(!currentEffects.TryGetValue(effect, out list))
    {
      list = new List<BaseEffect>();
      currentEffects.Add(effect, list);
    }

    for(int i = list.Count - 1; i >= 0; i--)
    {
      BaseEffect fx = list[i];
      // Instances destroyed elsewhere read as null and are pruned here.
      if(fx == null)
        list.RemoveAt(i);
      else if(!fx.IsActive)
      {
        // The scan runs from the end, so the newest inactive instance is reused first.
        fx.Enable(data, this);
        return AddEffectTag(fx);
      }
    }

    // With no free instance, a new clone joins the pool and stays in it for later reuse.
    BaseEffect r = GameObjectUtility.TransformInstantiate<BaseEffect>(effect, EffectRoot);
    r.Setup(effect);
    r.Enable(data, this);

    list.Add(r);

    return AddEffectTag(r);
  }

  private Dictionary<QuickEffect, List<QuickEffect>> currentQuickEffects = new Dictionary<QuickEffect, List<QuickEffect>>();
  public void PlayEffect(QuickEffect effect, QuickEffect.Data data)
  {
    // A null prefab is ignored, so callers may pass unset inspector fields.
    if(effect == null)
      return;

    List<QuickEffect> list;
    if(!currentQuickEffects.TryGetValue(effect, out list))
    {
      list = new List<QuickEffect>();
      currentQuickEffects.Add(effect, list);
    }

    for(int i = list.Count - 1; i >= 0; i--)
    {
      QuickEffect fx = list[i];
      if(fx == null)
        list.RemoveAt(i);
      else if(!fx.IsActive)
      {
        fx.Enable(data, this);
        return;
      }
    }

    QuickEffect r = GameObjectUtility.TransformInstantiate<QuickEffect>(effect, QuickEffectRoot);
    r.Setup(effect);
    r.Enable(data, this);

    list.Add(r);
  }
  public void PlayEffect(QuickEffect effect, Vector3 pos, Vector3 dir, object ctx = null)
  {
    PlayEffect(effect, new QuickEffect.Data(pos, dir, null, ctx));
  }
}
