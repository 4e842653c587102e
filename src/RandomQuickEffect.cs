/*
 * Plays one entry of _effects, chosen uniformly, with the same data, then ends at once.
 */
using UnityEngine;

public class RandomQuickEffect : QuickEffectComp
{
  [SerializeField] private QuickEffect[] _effects;

  protected override void DoEnable(QuickEffect.Data data)
  {
    // The integer Range excludes its maximum, so i stays below _effects.Length.
    int i = UnityEngine.Random.Range(0, _effects.Length);
    Owner.Factory.PlayEffect(_effects[i], data);
    Disable();
  }

  protected override void DoDisable()
  {
  }
}
