/*
 * Base for parts of a BaseEffect: Init stores the owner once, Enable marks the part active before
 * DoEnable, Stop asks it to wind down, and Disable ends it.
 */
using UnityEngine;

public abstract class BaseEffectComp : MonoBehaviour
{
  private BaseEffect owner;
  private bool isActive;

  protected BaseEffect Owner { get {return owner;}}

  virtual protected void DoInit(BaseEffect owner){}
  abstract protected void DoEnable(BaseEffect.Data data);
  abstract protected void DoStop();
  abstract protected void DoDisable();

  public void Init(BaseEffect owner)
  {
    this.owner = owner;
    DoInit(owner);
  }
  public void Enable(BaseEffect.Data data)
  {
    // Set before DoEnable so a DoEnable that calls Disable leaves the part inactive.
    isActive = true;
    DoEnable(data);
  }
  public void Stop()
  {
    DoStop();
  }
  public void Disable()
  {
    // DoDisable only runs for an active part, so repeated Disable calls do nothing extra.
    if(isActive)
      DoDisable();

    isActive = false;
  }

  public bool IsActive { get { return isActive; } }
}
