/*
 * Acts as the hub for a game character. On Awake, or an earlier Init call, it gathers every
 * IEntityComponent on itself and its children, initialises all of them with this entity and then
 * enables them. It also keeps the Moveable and a weapon holder found among them. Other code then
 * drives it through animation, named quick effects, firing, pickups, movement and death calls, and
 * the calls that forward to animation, effects or weapons do nothing when that part is absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class Entity : MonoBehaviour, Pickup.IPickerUpper
{
  [System.Serializable]
  public class NamedEffect
  {
    public string name;
    public QuickEffect effect;
  }

  [SerializeField] private BaseAnimation _baseGfx;
  [SerializeField] private LayerMask _baseTraceLayer = new LayerMask();
  [SerializeField] private NamedEffect[] _namedEffects;
  private Moveable moveable;
  private EntityWeaponHolder weaponHolder;

  private List<IEntityComponent> comps;
  private bool isInited;

  private void Awake()
  {
    Init();
  }

  public void Init()
  {
    // Init may be called by other code before Awake; the flag makes later calls no-ops.
    if(isInited)
      return;
    isInited = true;

    moveable = GetComponent<Moveable>();
    // GetComponentsInChildren also returns components on this object itself.
    Component[] cs = GetComponentsInChildren(typeof(IEntityComponent));
    comps = new List<IEntityComponent>(cs.Length);

    for(int i = 0; i < cs.Length; i++)
    {
      comps.Add(cs[i] as IEntityComponent);

      EntityWeaponHolder w = cs[i] as EntityWeaponHolder;
      // If several holders exist, the last one found is kept.
      if(w != null)
        weaponHolder = w;
    }

    // All parts get their owner before any is enabled, so an Enable can already use other parts.
    for(int i = 0; i < comps.Count; i++)
    {
      comps[i].Init(this);
    }

    for(int i = 0; i < comps.Count; i++)
    {
      comps[i].Enable();
    }
  }

  public void PlayAnim(string name)
  {
    if(_baseGfx != null)
      _baseGfx.PlayAnim(name);
  }
  public void PlayNamedEffect(string name)
  {
    if(_namedEffects != null)
    {
      for(int i = 0; i < _namedEffects.Length; i++)
      {
        // Every entry with a matching name plays, not just the first.
        if(_namedEffects[i].name == name)
        {
          EffectFactory.Instance.PlayEffect(_namedEffects[i].effect, MakeQuickEffectData());
        }
      }
    }
  }

  public bool AddWeapon(Weapon weapon)
  {
    if(weaponHolder != null)
      return weaponHolder.AddWeapon(weapon);
    return false;
  }
  public void StartFire()
  {
    if(weaponHolder != null)
      weaponHolder.StartFire();
  }
  public void StopFire()
  {
    if(weaponHolder != null)
      weaponHolder.StopFire(false);
  }
  public void OneShotFire()
  {
    if(weaponHolder != null)
      weaponHolder.OneShotFire();
  }

  public bool Pickup(Pickup pickup)
  {
    // The pickup decides what it does to this entity and whether it is taken.
    return pickup.ApplyEffects(this);
  }

  private bool isDying;
  public void SignalDeath()
  {
    // Only flags dying; the object stays until Kill destroys it.
    isDying = true;
    StopFire();
  }
  public void Kill()
  {
    Destroy(gameObject);
  }
  public bool IsDeadOrDying()
  {
    return isDying;
  }

  public QuickEffect.Data MakeQuickEffectData()
  {
    return new QuickEffect.Data(transform.position, transform.forward, _baseGfx, SoundContext);
  }
  public Vector3 WorldPos{get{return transform.position;}}
  public Vector3 ForwardVector{get{return transform.forward;}}
  public Vector3 RightVector{get{return transform.right;}}
  /// <summary>
  /// LayerMask converts implicitly to its int bit mask.
  /// </summary>
  public int BaseTraceLayer{get{return _baseTraceLayer;}}
  public object SoundContext{get{return transform;}}

  public void Rotate(float da)
  {
    transform.Rotate(Vector3.up, da);
  }
  public void TurnTo(Vector3 P)
  {
    // Flattening the target's height keeps the turn about the vertical axis only.
    P.y = WorldPos.y;
    transform.LookAt(P);
  }
  public void Move(Vector3 dir, bool abs = false)
  {
    moveable.Move(dir, abs);
  }
}
