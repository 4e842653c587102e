/*
 * Moves in a straight line at constant velocity. Each frame it sweeps a ray or sphere across that
 * frame's step, damaging IHittable targets and playing hit effects. Make instantiates the prefab
 * and calls Init, which sets position, direction, owner, trace mask, velocity and lifetime, and
 * starts the spawn and attached effects. Remove stops the attached effect, fires _onDespawn with
 * position, owner and power, then destroys the object. It is removed on a hit when _destroyOnHit
 * is set, or when the lifetime runs out.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
  [SerializeField]
  private Damage _damage;
  [SerializeField]
  private LayerMask _traceLayer;

  [SerializeField]
  private float _speed = 1;
  [SerializeField]
  private float _lifetime = 1;
  [SerializeField]
  private float _radius = 0;
  [SerializeField]
  private bool _destroyOnHit = true;
  [SerializeField]
  private bool _ignoreOwner = true;

  [SerializeField]
  private QuickEffect _spawnEffect;
  [SerializeField]
  private BaseEffect _effect;
  [SerializeField]
  private QuickEffect _hitEffect;
  [SerializeField]
  private GameAction _onDespawn;
  [SerializeField]
  private float _despawnPower = 1;

  private int realLayer;
  private Vector3 vel;
  private float timer;
  private Entity owner;
  private EffectFactory.EffectTag effect;


  private void Init(Vector3 P, Vector3 D, Entity owner,
      int addLayer) {
    transform.position = P;
    transform.forward = D;
    this.owner = owner;
    // The trace mask is the prefab's layers combined with the extra layers the caller passes in.
    this.realLayer = _traceLayer.value | addLayer;
    // D is normalized so only _speed sets the speed, whatever D's length.
    this.vel = D.normalized * _speed;
    this.timer = _lifetime;
    if (_spawnEffect != null) {
      EffectFactory.Instance.PlayEffect(_spawnEffect, P, D, null);
    }
    if (_effect != null) {
      this.effect = EffectFactory.Instance.StartEffect(
          _effect,
          new BaseEffect.Data(transform, transform));
    }
  }

  public void Remove() {
    if (effect != null && effect.IsActive) {
      effect.Stop();
    }
    effect = null;
    if (_onDespawn != null) {
      _onDespawn.Fire(new GameAction.Data(
          transform.position, owner, _despawnPower));
    }
    Destroy(gameObject);
  }

  /// <summary>
  /// Returns whether the projectile should be removed. When _ignoreOwner is set, a hit on the owner
  /// is skipped entirely, with no effect and no damage.
  /// </summary>
  private bool HandleHit(RaycastHit hit) {
    if (_ignoreOwner) {
      Entity ent = hit.collider.GetComponent<Entity>();
      if (ent != null && ent == owner) {
        return false;
      }
    }

    if (_hitEffect != null) {
      EffectFactory.Instance.PlayEffect(_hitEffect, hit.point, hit.normal, null);
    }
    IHittable hittable = hit.collider.GetComponent(typeof(IHittable)) as IHittable;
    if (hittable != null) {
      hittable.DoDamage(_damage);
    }
    return _destroyOnHit;
  }

  // Update is called once per frame
  void Update() {
    float dt = Time.deltaTime;
    Vector3 P = transform.position;
    Vector3 Pnext = P + vel * dt;

    Vector3 castDelta = Pnext - P;
    float castLength = castDelta.magnitude;
    castDelta /= castLength;

    RaycastHit[] hits;
    if (_radius > 0) {
      hits = Physics.SphereCastAll(P, _radius, castDelta, castLength, realLayer);
    } else {
      hits = Physics.RaycastAll(P, castDelta, castLength, realLayer);
    }

    if (hits != null && hits.Length > 0) {
      // The cast results are sorted nearest first, so hits are handled in the order the projectile
      // reaches them.
      System.Array.Sort(hits,
          (RaycastHit a, RaycastHit b) => a.distance.CompareTo(b.distance));
      for (int i = 0; i < hits.Length; ++i) {
        // Hits already overlapping at the start of the cast report distance 0, and their point is
        // not used.
        if (hits[i].distance > 0) {
          // Moving to the contact point makes Remove and the despawn action happen where the hit
          // occurred.
          transform.position = hits[i].point;
        }
        if (HandleHit(hits[i])) {
          Remove();
          return;
        }
      }
    }
    // Reached when no hit removed the projectile, so it continues through any non-destroying hits.
    transform.position = Pnext;

    timer -= dt;
    // Lifetime is checked after moving. Example: _lifetime 1 at 60 fps lasts about 60 frames.
    if (timer <= 0) {
      Remove();
    }
  }

  public static Projectile Make(Projectile proj, Vector3 P, Vector3 D,
      Entity owner, int traceLayer) {
    // Instantiated with the prefab's local rotation; Init then sets the facing from D.
    Projectile result = Instantiate(proj, P, proj.transform.localRotation);
    result.Init(P, D, owner, traceLayer);
    return result;
  }
}
