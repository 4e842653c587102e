/*
 * Defines the base weapon asset and its runtime instances: the asset creates WeaponInst objects
 * through MakeInst, and each instance tracks its owner, optional holder and spawned graphics.
 * SimpleWeaponInst adds a reload timer and a hit delay. Callers drive it by calling StartFire,
 * then UpdateFire every frame, then StopFire. Each shot first notifies the holder and plays the
 * graphics animation, and only after the delay runs the subclass's DoFire. Destroy tears down the
 * timer, the graphics and the holder link.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour {
  public abstract class WeaponInst {
    private Weapon weaponType;
    private Transform parent;
    private WeaponGfx gfx;
    private IWeaponHolder holder;
    private Entity owner;

    public abstract bool UpdateFire (Vector3 P, Vector3 dir, float dt);

    protected WeaponInst (Weapon weaponType)
    {
      this.weaponType = weaponType;
    }

    protected virtual void GotOwner (Entity ent)
    {
      // nop
    }

    public Transform Parent { get {
        return parent;
      } set {
	parent = value;
      }
    }

    /// <summary>
    /// Setting a non-null owner calls GotOwner, so subclasses can fold owner data into their
    /// settings; clearing the owner does nothing more.
    /// </summary>
    public Entity Owner { get {
        return owner;
      } set {
        owner = value;
	if (value != null) {
	  GotOwner (value);
	}
      }
    }

    public Weapon WeaponType { get {
        return weaponType;
      }
    }

    public object SoundCtx { get { return null; } }

    public void PlayFire ()
    {
      if (holder != null) {
	holder.SendFire (this);
      }
      if (gfx != null) {
	gfx.PlayFireAnim ();
      }
    }

    protected virtual void DoDestroy ()
    {
      // nop
    }

    protected virtual void DoFire ()
    {
      // nop
    }

    /// <summary>
    /// The holder field is cleared before Release runs, so a Release that calls back into Destroy
    /// finds no holder and does not release again.
    /// </summary>
    public void Destroy ()
    {
      DoDestroy ();
      if (gfx != null) {
        WeaponGfx.Remove (gfx);
        gfx = null;
      }
      IWeaponHolder h = holder;
      holder = null;
      if (h != null) {
        h.Release (this);
      }
    }

    /// <summary>
    /// Stores the holder before notifying it, so later PlayFire and Destroy calls reach it.
    /// </summary>
    public void Attach (IWeaponHolder holder)
    {
      this.holder = holder;
      holder.Attach (this);
    }

    public WeaponGfx MakeGfx (Transform parent)
    {
      gfx = weaponType.MakeGfx (parent);
      return gfx;
    }

    public virtual void StartFire (Vector3 P, Vector3 dir, float stagger)
    {
      // nop
    }

    public virtual void StopFire (Vector3 P, Vector3 dir, bool resetReload)
    {
      // nop
    }
  }

  public abstract class SimpleWeaponInst : WeaponInst {
    private float reloadTime;
    private float delayTime;

    /// <summary>
    /// Counts down from the hit delay to DoFire; it is only decremented while the reload timer is
    /// done.
    /// </summary>
    private float delayTimer;

    private TimerOwner.Timer timer;
    private bool didFire;
    /// <summary>
    /// playedFire keeps the wind-up from replaying every frame during the delay. didFire records
    /// that a shot landed since StartFire, which StopFire checks.
    /// </summary>
    private bool playedFire;

    protected abstract void DoFire (Vector3 P, Vector3 dir);

    public SimpleWeaponInst (Weapon weapon, float reload, float delay = 0) : base (weapon)
    {
      reloadTime = reload;
      delayTime = delay;
      timer = TimerOwner.Locals.MakeTimer(0.0f);
    }

    protected override void DoDestroy ()
    {
      var mytimer = timer;
      timer = null;
      if (mytimer != null) {
        mytimer.Destroy ();
      }
    }

    protected virtual void DoPlayFire (Vector3 P, Vector3 dir)
    {
      // NOP
    }

    /// <summary>
    /// Re-arms only when no reload is pending. The first shot waits stagger × reload, e.g. 0.5 ×
    /// 1.0 = 0.5 s; a reload already in progress is left alone.
    /// </summary>
    public override void StartFire (Vector3 P, Vector3 dir, float stagger)
    {
      if (timer.IsDone) {
        timer.Reset (stagger * reloadTime);
        didFire = false;
      }
    }

    /// <summary>
    /// Returns true when this update landed the shot.
    /// </summary>
    public override bool UpdateFire (Vector3 P, Vector3 dir, float dt)
    {
      bool landed = false;
      if (timer.IsDone) {
	if (!playedFire) {
	  playedFire = true;
	  delayTimer = delayTime;
	  PlayFire ();
	  DoPlayFire (P, dir);
	}
        // Trace with delay 0.3 and dt 0.2: the first done frame plays the wind-up and counts 0.3
        // down to 0.1. The second frame goes to -0.1. The third frame fires. With a delay of 0 the
        // shot fires on the wind-up frame.
        if (delayTimer <= 0.0f) {
	  playedFire = false;
          didFire = true;
          landed = true;
          // Resets to the full reload before DoFire, so the next update waits out the reload; the
          // later decrement is harmless because the next wind-up reloads delayTimer.
          timer.Reset (reloadTime);
          DoFire (P, dir);
        }
	delayTimer -= dt;
      }
      return landed;
    }

    /// <summary>
    /// Clears the timer when no shot landed since StartFire or when resetReload is set, so the next
    /// StartFire can arm at once.
    /// </summary>
    public override void StopFire (Vector3 P, Vector3 dir, bool resetReload)
    {
      if (!didFire || resetReload) {
        timer.Reset (0.0f);
      }
    }
  }

  public interface IWeaponHolder {
    void Attach (WeaponInst inst);
    void Release (WeaponInst inst);
    void SendFire (WeaponInst inst);
  }

  [SerializeField]
  private WeaponGfx _gfx;
  [SerializeField]
  private int _score;

  public int Score { get {
      return _score;
    }
  }

  public abstract WeaponInst MakeInst ();

  /// <summary>
  /// Returns null when no graphics prefab is assigned.
  /// </summary>
  protected WeaponGfx MakeGfx (Transform parent)
  {
    return WeaponGfx.Make (_gfx, parent);
  }
}
