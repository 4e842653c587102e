/*
 * Drives the first child particle system of a long-running effect. It plays on enable, stops
 * emitting on Stop so live particles fade out, and ends once none are alive.
 */
using UnityEngine;

public class ParticleEffect : BaseEffectComp, BaseEffect.IUpdatableEffect
{
  private ParticleSystem particles;

  void BaseEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    if(!particles.IsAlive())
    {
      Disable();
    }
  }

  protected override void DoInit(BaseEffect owner)
  {
    particles = GetComponentInChildren<ParticleSystem>();
  }
  protected override void DoEnable(BaseEffect.Data data)
  {
    particles.Play();
  }
  protected override void DoDisable()
  {
    particles.Stop();
    // Unlike Stop, Disable also clears particles that are still alive.
    particles.Clear();
  }

  protected override void DoStop()
  {
    particles.Stop();
  }

  bool BaseEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
