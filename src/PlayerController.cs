/*
 * Reads Unity input each frame to drive the assigned Entity: horizontal mouse movement turns it,
 * the movement axes move it, and Fire1 starts and stops firing. The cursor is hidden and locked
 * while the component exists, locked again when the application regains focus, and restored on
 * destroy. Nothing happens while there is no entity or while it is dead or dying.
 */
using UnityEngine;

public class PlayerController : BaseController {
  [SerializeField]
  private Entity _ent;
  [SerializeField]
  private float _turnspeed = 360;

  private bool isFiring = false;


  public override void ControlEntity(Entity ent) {
    _ent = ent;
  }

  private void Awake() {
    Cursor.visible = false;
    Cursor.lockState = CursorLockMode.Locked;
  }

  private void OnDestroy() {
    Cursor.lockState = CursorLockMode.None;
    Cursor.visible = true;
  }

  private void OnApplicationFocus(bool focus) {
    if (focus) {
      Cursor.lockState = CursorLockMode.Locked;
      Cursor.visible = false;
    }
  }

  private Vector3 GetMoveDir() {
    // Raw axes have no smoothing, so keyboard input gives exactly -1, 0 or 1.
    float x = Input.GetAxisRaw("Horizontal");
    float z = Input.GetAxisRaw("Vertical");
    return new Vector3(x, 0, z);
  }

  private Vector2 GetFaceDir() {
    Vector2 faceDir = Vector2.zero;
    faceDir.x = Input.GetAxis("Mouse X");
    faceDir.y = Input.GetAxis("Mouse Y");
    return faceDir;
  }

  private bool GetFire() {
    return Input.GetButton("Fire1");
  }

  private void Update() {
    if (_ent == null || _ent.IsDeadOrDying()) {
      return;
    }

    // Only horizontal mouse movement turns the entity; vertical movement is ignored. The mouse axis
    // is already this frame's movement, so it is not scaled by the frame time.
    float rot = GetFaceDir().x;
    if (rot != 0) {
      // Example: a mouse delta of 0.5 with _turnspeed 360 gives Rotate(180).
      _ent.Rotate(rot * _turnspeed);
    }

    Vector3 dir = GetMoveDir();
    // The 0.1 threshold ignores small analog drift; any raw key press gives at least 1.
    if (dir.sqrMagnitude > 0.1f) {
      _ent.Move(dir, false);
    }


    // Shooting state
    bool fire = GetFire();
    // isFiring detects the edges, so StartFire and StopFire are called once per press and release
    // rather than every frame.
    if (fire) {
      if (!isFiring) {
        isFiring = true;
        _ent.StartFire();
      }
    } else {
      if (isFiring) {
        isFiring = false;
        _ent.StopFire();
      }
    }
  }
} // PlayerController
