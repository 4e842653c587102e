/*
 * Weapon visuals that play a named fire animation on an optional animator, plus helpers to spawn
 * and remove prefab copies.
 */
using UnityEngine;

public class WeaponGfx : MonoBehaviour
{
  [SerializeField]
  private BaseAnimation _baseAnimator;
  [SerializeField]
  private string _fireAnim = "fire";

  public void PlayFireAnim ()
  {
    if (_baseAnimator != null) {
      _baseAnimator.PlayAnim (_fireAnim);
    }
  }

  public static WeaponGfx Make (WeaponGfx gfx, Transform parent)
  {
    if (gfx) {
      // Parents the copy without keeping its world position, then copies the prefab's local
      // transform, so the authored offset stays relative to the new parent.
      var copy = Object.Instantiate<WeaponGfx> (gfx);
      copy.transform.SetParent (parent, false);
      copy.transform.localPosition = gfx.transform.localPosition;
      copy.transform.localRotation = gfx.transform.localRotation;
      copy.transform.localScale = gfx.transform.localScale;
      return copy;
    }
    else {
      return null;
    }
  }

  public static void Remove (WeaponGfx gfx)
  {
    GameObject.Destroy (gfx.gameObject);
  }
}
