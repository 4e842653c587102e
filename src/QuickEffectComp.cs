/*
 * Base for parts of a QuickEffect: Init stores the owner once, Enable marks the part active and
 * calls DoEnable, and Disable runs DoDisable and clears the flag.
 */
using UnityEngine;

public abstract class QuickEffectComp : MonoBehaviour
{
  private QuickEffect owner;
  private bool isActive;

  protected QuickEffect Owner { get {return owner;}}
  
  virtual protected void DoInit(QuickEffect owner){}
  abstract protected void DoEnable(QuickEffect.Data data);
  abstract protected void DoDisable();

  public void Init(QuickEffect owner)
  {
    this.owner = owner;
    DoInit(owner);
  }
  public void Enable(QuickEffect.Data data)
  {
    // Set first, so a DoEnable that calls Disable ends inactive.
    isActive = true;
    DoEnable(data);
  }
  public void Disable()
  {
    // Runs on each call, whether the part is active or not.
    DoDisable();
    isActive = false;
  }

  public bool IsActive { get { return isActive; } }
}
