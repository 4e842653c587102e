/*
 * Builds a small level entirely in code: a camera, a shot counter with its HUD, a player with a
 * gun and health, a timed enemy spawner and a medkit. Each object is made inactive, given
 * components whose fields are set from name/value pairs, and then switched on. Build must run
 * first, because it resets the static state that Run and Observe share. Run steps fixed frames,
 * setting scripted input before each Host.Step and reading the scene in Observe after it. Stats
 * are worked out from what is in the scene, not from game callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: builds one small level from the game's classes as a loaded scene would, runs
/// frames with scripted input and reports what happened. No game logic lives here.
/// </summary>
public static class Level
{
  /// <summary>
  /// Each side's _baseTraceLayer is a one-bit mask of the other side's layer; for the player that
  /// is 1 &lt;&lt; 9 = 512.
  /// </summary>
  public const int PlayerLayer = 8;
  public const int EnemyLayer = 9;

  /// What the level's settings are; change them to change the play.
  public class Settings
  {
    public float playerHp = 10;
    public float playerSpeed = 3;
    public float enemyHp = 2;
    public float spawnInterval = 1.5f;
    public int maxEnemies = 4;
    public int maxSimultaneous = 2;
    public float bulletDamage = 1;
    public float reloadTime = 0.25f;
    public float healthPickup = 3;
    public int seed = 7;
  }

  public class Stats
  {
    /// <summary>
    /// shots includes bullets still in flight, and pickups is only ever 0 or 1.
    /// </summary>
    public int shots, hitsTaken, kills, pickups, enemiesAlive, inFlight;
    public Vector3 playerPos;
    public float playerHp;
    public string counterText = "";
  }

  static Entity player;
  static TextMesh counterText;
  static GameCounter shotCounter;
  /// <summary>
  /// Holds every non-player Entity ever found, so enemies that have since been destroyed can still
  /// be counted as gone.
  /// </summary>
  static readonly HashSet<Entity> enemiesSeen = new HashSet<Entity>();
  static readonly HashSet<Entity> enemiesGone = new HashSet<Entity>();
  /// <summary>
  /// HP from the previous frame. A drop between two frames counts as one hit, so two hits in the
  /// same frame count once.
  /// </summary>
  static float lastHp;
  static Stats stats;

  /// An inactive object, as a scene holds it before load; SetActive(true) once it is filled in.
  public static GameObject Make(string name, Vector3 pos = default(Vector3), Transform parent = null)
  {
    GameObject go = new GameObject(name);
    // Components added while the object is inactive get Awake and OnEnable only at
    // SetActive(true), after Add has set their fields.
    go.SetActive(false);
    if(parent != null)
      go.transform.SetParent(parent, false);
    go.transform.localPosition = pos;
    return go;
  }

  /// Adds a component and sets its serialized fields from name/value pairs.
  public static T Add<T>(GameObject go, params object[] fields) where T : Component
  {
    T c = go.AddComponent<T>();
    // Reads a name at i and its value at i + 1; for example ("_speed", 1.5f) sets _speed to 1.5.
    for(int i = 0; i < fields.Length; i += 2)
      Host.Set(c, (string)fields[i], fields[i + 1]);
    return c;
  }

  static Damage Damage(float amount)
  {
    return new Damage(new[] { new Damage.Data(amount, null) });
  }

  static SphereCollider Collider(GameObject go, float radius, bool trigger)
  {
    SphereCollider col = go.AddComponent<SphereCollider>();
    col.radius = radius;
    col.isTrigger = trigger;
    return col;
  }

  /// A one-shot effect: a short particle burst, with a camera shake when shake is set.
  static QuickEffect Burst(string name, float shake)
  {
    GameObject go = Host.Prefab(name);
    QuickEffect fx = go.AddComponent<QuickEffect>();
    ParticleSystem ps = go.AddComponent<ParticleSystem>();
    ps.duration = 0.1f;
    ps.startLifetime = 0.2f;
    go.AddComponent<ParticleQuickEffect>();
    // Sparkle passes 0, so only the bullet hit bursts shake the camera.
    if(shake > 0)
      Add<ScreenShakeQuickEffect>(go, "_time", 0.3f, "_ampScale", shake, "_ampCurve", AnimationCurve.Linear(0, 1, 1, 0));
    return fx;
  }

  static Projectile Bullet(string name, Settings s, GameAction onDespawn)
  {
    GameObject go = Host.Prefab(name);
    Projectile proj = Add<Projectile>(go, "_damage", Damage(s.bulletDamage), "_speed", 12f, "_lifetime", 1.5f,
      "_radius", 0.1f, "_hitEffect", Burst(name + "Hit", 0.2f));
    // Only the player's bullets get the counting action, so enemy shots never change the shot
    // counter.
    if(onDespawn != null)
      Host.Set(proj, "_onDespawn", onDespawn);
    return proj;
  }

  static ShooterWeapon Gun(string name, Projectile bullet, float reload)
  {
    GameObject go = Host.Prefab(name);
    return Add<ShooterWeapon>(go, "_projectile", bullet, "_reloadTime", reload);
  }

  /// The enemies' brain: near the player they walk toward it, else they stand; both fire by a
  /// looping pattern.
  static AIController EnemyBrain()
  {
    GameObject go = Host.Prefab("EnemyAI");
    // The move and idle states use this same pattern instance.
    AIFiringPattern pattern = Add<AIFiringPattern>(go, "_loopTime", 1.2f, "_shootStart", 0.6f, "_shootEnd", 0.6f);
    AIMoveState move = Add<AIMoveState>(go, "_moveTime", new Range(1, 1), "_firingPattern", pattern);
    AIIdleState idle = Add<AIIdleState>(go, "_time", new Range(0.5f, 0.5f), "_firingPattern", pattern);
    // Within 6 units of the player it hands over to the move state, otherwise to the idle state.
    AIRangeSelector near = Add<AIRangeSelector>(go, "_pass", move, "_fail", idle, "_range", 6f);
    return Add<AIController>(go, "_start", near);
  }

  static Entity Enemy(Settings s)
  {
    GameObject go = Host.Prefab("Enemy");
    go.layer = EnemyLayer;
    Collider(go, 0.5f, false);
    Entity ent = Add<Entity>(go, "_baseTraceLayer", (LayerMask)(1 << PlayerLayer));
    Add<Moveable>(go, "_speed", 1.5f);
    Add<EntityHittable>(go, "_maxHp", s.enemyHp);
    Add<EntityWeaponHolder>(go, "_weapon", Gun("EnemyGun", Bullet("EnemyBullet", s, null), 1f));
    return ent;
  }

  /// Builds the level; call after Host.Clear.
  public static void Build(Settings s)
  {
    // Seeded before anything else, so two runs with the same settings play the same way.
    Random.InitState(s.seed);
    // The stats, enemy sets and counter are static and replaced here, so a second Build starts
    // from zero.
    stats = new Stats();
    enemiesSeen.Clear();
    enemiesGone.Clear();

    // Named right away, because the action, HUD and game-over parts get the string "shots" rather
    // than the object; only CounterTrigger gets the instance itself.
    shotCounter = ScriptableObject.CreateInstance<GameCounter>();
    shotCounter.name = "shots";

    GameObject cam = Make("Camera", new Vector3(0, 10, -6));
    cam.AddComponent<Camera>();
    CameraUpdaterShake shake = cam.AddComponent<CameraUpdaterShake>();
    Add<BaseCamera>(cam, "_updaters", new CameraUpdater[] { shake });
    Add<CameraColor>(cam, "_colorId", "background");
    cam.SetActive(true);

    // The player's bullets count themselves on the shot counter when they end.
    GameObject counterAction = Host.Prefab("CountShot");
    GameActionCounter countShot = Add<GameActionCounter>(counterAction, "_counter", "shots");

    GameObject hud = Make("ShotHUD", new Vector3(0, 5, 0));
    counterText = hud.AddComponent<TextMesh>();
    Add<CounterTrigger>(hud, "_counter", shotCounter, "_targetValue", 10);
    Add<CounterHUD>(hud, "_counter", "shots", "_text", counterText);
    hud.SetActive(true);

    GameObject hitTint = Host.Prefab("PlayerHit");
    QuickEffect hitFx = hitTint.AddComponent<QuickEffect>();
    Gradient red = new Gradient();
    // Two red keys and one alpha key give a solid, fully opaque red across the whole gradient.
    red.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.red, 1) }, new[] { new GradientAlphaKey(1, 0) });
    Add<BackgroundQuickEffect>(hitTint, "_tag", "background", "_colors", red, "_blend", AnimationCurve.Linear(0, 1, 1, 0), "_time", 0.3f);

    GameObject p = Make("Player", Vector3.zero);
    p.layer = PlayerLayer;
    Collider(p, 0.5f, false);
    player = Add<Entity>(p, "_baseTraceLayer", (LayerMask)(1 << EnemyLayer));
    Add<Moveable>(p, "_speed", s.playerSpeed);
    Add<EntityHittable>(p, "_maxHp", s.playerHp);
    Add<EntityHitEffect>(p, "_effect", hitFx);
    Add<EntityWeaponHolder>(p, "_weapon", Gun("PlayerGun", Bullet("Bullet", s, countShot), s.reloadTime));
    Add<FollowerTag>(p, "_name", "player");
    Add<PlayerController>(p, "_ent", player);
    // The HP text is a child 2 units above the player, so it moves with the player.
    GameObject hpText = Make("HP", new Vector3(0, 2, 0), p.transform);
    hpText.SetActive(true);
    Add<HealthHUD>(p, "_text", hpText.AddComponent<TextMesh>());
    Add<EntityGameOver>(p, "_time", 2f, "_nextScene", "GameOver", "_resetCounter", "shots");
    p.SetActive(true);
    // Starts at full HP, so the first Observe does not count a hit.
    lastHp = s.playerHp;

    GameObject spawner = Make("Spawner", new Vector3(0, 0, 9));
    // Placed at z = 9 and facing -z, so spawned enemies face the player's start at the origin.
    spawner.transform.rotation = Quaternion.LookRotation(Vector3.back);
    // Enemy(s) and EnemyBrain() give the template entity and controller that the spawner works
    // from.
    EntitySpawner real = Add<EntitySpawner>(spawner, "_prefab", Enemy(s), "_controller", EnemyBrain());
    Add<TimedSpawner>(spawner, "_realSpawner", real, "_time", s.spawnInterval, "_startTime", 0.2f,
      "_maxTotal", s.maxEnemies, "_maxSimultaneous", s.maxSimultaneous);
    spawner.SetActive(true);

    GameObject medkit = Make("Medkit", new Vector3(2, 0, 7.4f));
    Collider(medkit, 0.5f, true);
    Add<PickupHealth>(medkit, "_add", s.healthPickup, "_pickupEffect", Burst("Sparkle", 0));
    medkit.SetActive(true);
  }

  /// Scripted input for the time t: walk forward, turn a little, hold Fire1 for a while.
  static void Input(float t)
  {
    // All the ranges are open, so at exactly t = 3 Horizontal is still 0.
    Host.SetAxis("Vertical", t < 2.5f ? 1 : 0);
    Host.SetAxis("Horizontal", t > 3f && t < 4f ? 1 : 0);
    Host.SetAxis("Mouse X", t > 4.5f && t < 5f ? 1 / 60f : 0);
    Host.SetButton("Fire1", t > 0.5f && t < 5.5f);
  }

  /// Reads the state off the game's objects.
  static void Observe()
  {
    int alive = 0, flying = 0;
    // Every Entity other than the player counts as an enemy.
    foreach(Entity e in Object.FindObjectsOfType<Entity>())
    {
      if(e == player)
        continue;
      enemiesSeen.Add(e);
      if(!e.IsDeadOrDying())
        alive++;
    }
    // The null test catches enemies that have been destroyed; ones still present count once they
    // are dead or dying.
    foreach(Entity e in enemiesSeen)
      if(e == null || e.IsDeadOrDying())
        enemiesGone.Add(e);
    foreach(Projectile pr in Object.FindObjectsOfType<Projectile>())
      if(pr.name.StartsWith("Bullet"))
        flying++;
    EntityHittable hp = player ? player.GetComponent<EntityHittable>() : null;
    float now = hp != null ? hp.CurrentHp : 0;
    if(now < lastHp)
      stats.hitsTaken++;
    lastHp = now;
    stats.playerHp = now;
    stats.playerPos = player ? player.transform.position : stats.playerPos;
    stats.enemiesAlive = alive;
    stats.inFlight = flying;
    stats.kills = enemiesGone.Count;
    // Becomes 1 once the medkit's PickupHealth is gone.
    stats.pickups = Object.FindObjectOfType<PickupHealth>() == null ? 1 : 0;
    // Bullets add themselves to the counter only when they end, so the ones in flight are added
    // here; a counter of 5 with 2 flying gives 7.
    stats.shots = (shotCounter ? shotCounter.Value : 0) + flying;
    stats.counterText = counterText ? counterText.text : "";
  }

  /// Runs the level for the given seconds; report is told once a second.
  public static Stats Run(float seconds, System.Action<float, Stats> report = null)
  {
    const float dt = 1 / 30f;
    // Rounded to the nearest frame; 6 seconds at 1/30 s is 180 frames.
    int frames = (int)(seconds / dt + 0.5f);
    for(int i = 1; i <= frames; i++)
    {
      // Time is the end of frame i, so the first frame's input is set for t = 1/30.
      float t = i * dt;
      Input(t);
      Host.Step(dt);
      Observe();
      // At 30 frames a second this reports at t = 1, 2 and so on, which is six reports for a
      // 6-second run.
      if(report != null && i % 30 == 0)
        report(t, stats);
    }
    return stats;
  }
}
