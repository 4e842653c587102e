/*
 * Ties effects to this object's enabled state. Each enable plays an optional one-shot effect at
 * its position and starts a long-running effect following its transform. Disabling stops that run.
 */
using UnityEngine;

public class EffectObject : MonoBehaviour
{
  [SerializeField] private QuickEffect _enableEffect;
  [SerializeField] private BaseAnimation _gfx;
  [SerializeField] private BaseEffect _effect;
  private EffectFactory.EffectTag effectTag;

  void OnEnable()
  {
    EffectFactory fct = EffectFactory.Instance;
    fct.PlayEffect(_enableEffect, new QuickEffect.Data(transform.position, transform.forward, _gfx, null));
    // The tag check keeps a second run from starting while one is held.
    if(_effect != null && effectTag == null)
      effectTag = fct.StartEffect(_effect, new BaseEffect.Data(transform, null));
  }

  void OnDisable()
  {
    if(effectTag != null)
    {
      effectTag.Stop();
      // Dropping the tag lets the next OnEnable start a fresh run.
      effectTag = null;
    }
  }
}
