/*
 * One-shot particle burst: plays the first child particle system with a fresh random seed on each
 * enable, and ends the part once no particles remain.
 */
using UnityEngine;

public class ParticleQuickEffect : QuickEffectComp, QuickEffect.IUpdatableEffect
{
  private ParticleSystem particles;

  void QuickEffect.IUpdatableEffect.UpdateEffect(float dt)
  {
    if(!particles.IsAlive())
    {
      Disable();
    }
  }

  protected override void DoInit(QuickEffect owner)
  {
    particles = GetComponentInChildren<ParticleSystem>();
    // Without looping the system eventually dies, which is what ends the part.
    particles.loop = false;
  }

  protected override void DoEnable(QuickEffect.Data data)
  {
    // A new seed per play varies repeated bursts from a pooled instance.
    particles.randomSeed = (uint)UnityEngine.Random.Range(0, int.MaxValue);
    particles.Play();
  }

  protected override void DoDisable()
  {
    particles.Stop();
    particles.Clear();
  }

  bool QuickEffect.IUpdatableEffect.IsActive { get { return IsActive; } }
}
