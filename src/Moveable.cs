using UnityEngine;

/// <summary>
/// Moves its transform at a fixed speed, either in world space or relative to its facing.
/// </summary>
public class Moveable : MonoBehaviour
{
  [SerializeField] private float _speed = 1;

  /// <summary>
  /// With abs false, dir is in the object's own frame: z forward, x to the right.
  /// </summary>
  public void Move(Vector3 dir, bool abs)
  {
    if(!abs)
      dir = transform.TransformDirection(dir);
    // Speed is in units per second; dir is not normalised, so its length scales the step.
    transform.position += dir * _speed * Time.deltaTime;
  }
}
