/*
 * Fans one trigger out to several quick effects, playing each with the same data and then
 * finishing at once.
 */
using UnityEngine;

public class CombinedQuickEffect : QuickEffectComp
{
  [SerializeField] private QuickEffect[] _effects;

  protected override void DoEnable(QuickEffect.Data data)
  {
    EffectFactory fct = Owner.Factory;
    // Plays the list back to front, so the last entry starts first.
    for(int i = _effects.Length - 1; i >= 0; i--)
    {
      fct.PlayEffect(_effects[i], data);
    }
    Disable();
  }

  protected override void DoDisable()
  {
  }
}
