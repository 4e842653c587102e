/*
 * A trigger pickup. When a collider carrying an IPickerUpper component enters, the pickup asks it
 * to take it. If accepted, it plays the pickup effect at its own position and destroys itself.
 * ApplyEffects is the hook that subclasses override; the base version accepts without doing
 * anything.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
  public interface IPickerUpper {
    bool Pickup(Pickup pickup);
  }


  [SerializeField]
  private QuickEffect _pickupEffect;


  private void OnTriggerEnter(Collider col) {
    IPickerUpper pickup = col.GetComponent(typeof(IPickerUpper)) as IPickerUpper;
    if (pickup != null) {
      if (pickup.Pickup(this)) {
        EffectFactory.Instance.PlayEffect(
            _pickupEffect,
            transform.position,
            transform.forward,
            null);
        Remove();
      }
    }
  }

  private void Remove() {
    Destroy(gameObject);
  }

  public virtual bool ApplyEffects(Entity ent) {
    return true;
  }
} // Pickup
