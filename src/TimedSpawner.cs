/*
 * Periodically asks an entity spawner to spawn, first after _startTime and then every _time
 * seconds, within optional limits on total and simultaneous spawns.
 */
using UnityEngine;

public class TimedSpawner : MonoBehaviour
{
    [SerializeField]
    private EntitySpawner _realSpawner;
    [SerializeField]
    private float _time = 10;
    [SerializeField]
    private float _startTime = 0;
    [SerializeField]
    private int _maxTotal = 0;
    [SerializeField]
    private int _maxSimultaneous = 0;

    private float timer = 0;
    private int total = 0;

    private bool TrySpawn()
    {
        // A limit of zero or less means unlimited, and only successful spawns count toward the
        // total.
        if(_maxTotal <= 0 || total < _maxTotal) {
            int active = _realSpawner.ActiveCount;
            if(_maxSimultaneous <= 0 || active < _maxSimultaneous) {
                if(_realSpawner.DoSpawn()) {
                    ++total;
                    return true;
                }
            }
        }

        return false;
    }

    void Start()
    {
        timer = _startTime;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0) {
            // The interval restarts even when the spawn is refused, so a blocked spawn waits a
            // full period.
            timer = _time;

            TrySpawn();
        }
    }
}
