using UnityEngine;

/// <summary>
/// Entity part holding one weapon instance, fired from the muzzle along its forward.
/// </summary>
public class EntityWeaponHolder : EntityComponent, Weapon.IWeaponHolder
{
  [SerializeField] private Weapon _weapon;
  [SerializeField] private Transform _muzzle;

  private Transform muzzle;
  private Weapon.WeaponInst inst;
  private bool isFiring;
  private bool isOneShot;

  protected override void DoInit(Entity ent)
  {
    muzzle = _muzzle != null ? _muzzle : transform;
  }
  protected override void DoEnable()
  {
    AddWeapon(_weapon);
  }

  /// <summary>
  /// Returns false for no weapon or for the weapon type already held; otherwise replaces the held
  /// weapon, which keeps firing if the holder is firing.
  /// </summary>
  public bool AddWeapon(Weapon weapon)
  {
    if(weapon == null || (inst != null && inst.WeaponType == weapon))
      return false;

    Weapon.WeaponInst newInst = weapon.MakeInst();
    newInst.Owner = Owner;
    newInst.Parent = muzzle;
    newInst.MakeGfx(muzzle);
    // Destroy calls back Release and Attach calls back Attach, which update inst.
    if(inst != null)
      inst.Destroy();
    newInst.Attach(this);

    if(isFiring)
      newInst.StartFire(muzzle.position, muzzle.forward, 0);
    return true;
  }

  public void StartFire()
  {
    isFiring = true;
    if(inst != null)
      inst.StartFire(muzzle.position, muzzle.forward, 0);
  }
  public void StopFire(bool resetReload)
  {
    isFiring = false;
    isOneShot = false;
    if(inst != null)
      inst.StopFire(muzzle.position, muzzle.forward, resetReload);
  }
  /// <summary>
  /// Fires as StartFire does and stops once the weapon's update reports that its shot landed.
  /// </summary>
  public void OneShotFire()
  {
    StartFire();
    isOneShot = true;
  }

  void Weapon.IWeaponHolder.Attach(Weapon.WeaponInst inst)
  {
    this.inst = inst;
  }
  void Weapon.IWeaponHolder.Release(Weapon.WeaponInst inst)
  {
    if(this.inst == inst)
      this.inst = null;
  }
  void Weapon.IWeaponHolder.SendFire(Weapon.WeaponInst inst)
  {
    // The fire effect can come before a delayed shot lands, so a one-shot ends in Update.
  }

  private void Update()
  {
    if(isFiring && inst != null && inst.UpdateFire(muzzle.position, muzzle.forward, Time.deltaTime) && isOneShot)
      StopFire(false);
  }

  private void OnDestroy()
  {
    // The instance's reload timer lives in TimerOwner, so it must be freed here.
    if(inst != null)
      inst.Destroy();
  }
}
