// Stand-in for the fish-flocking asset's SchoolChild and SchoolController (Unluck Software's Fish Flocking; not
// the asset): a controller keeps a school of fish inside a box around itself, and each fish swims from waypoint
// to waypoint in that box, turning towards it. A disabled SchoolChild stays where it is.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps a school of fish (its SchoolChild children) swimming inside a box around it.</summary>
public class SchoolController : MonoBehaviour
{
    public SchoolChild[] _childPrefab = new SchoolChild[0];
    public int _childAmount;
    /// <summary>Half size of the box the fish swim in.</summary>
    public Vector3 _spawnSphere = new Vector3(3, 1.5f, 3);
    public Vector3 _posOffset;
    public float _minSpeed = 0.6f;
    public float _maxSpeed = 3;
    public float _minScale = 0.7f;
    public float _maxScale = 1;
    public float _minDamping = 1;
    public float _maxDamping = 2;
    /// <summary>Distance at which a fish counts its waypoint as reached.</summary>
    public float _waypointDistance = 1;
    public List<SchoolChild> _roamers = new List<SchoolChild>();

    void Start()
    {
        foreach (var c in GetComponentsInChildren<SchoolChild>(true)) if (!_roamers.Contains(c)) { c._spawner = this; _roamers.Add(c); }
        AddFish(_childAmount - _roamers.Count);
    }

    /// <summary>Adds fish made from the prefabs (picked at random), each at a random point of the box.</summary>
    public void AddFish(int amount)
    {
        for (int i = 0; i < amount && _childPrefab.Length > 0; i++)
        {
            var prefab = _childPrefab[Random.Range(0, _childPrefab.Length)];
            if (prefab == null) continue;
            var child = Instantiate(prefab, transform);
            child.transform.position = RandomPoint();
            child._spawner = this;
            float s = Random.Range(_minScale, _maxScale);
            child.transform.localScale = new Vector3(s, s, s);
            _roamers.Add(child);
        }
        _childAmount = _roamers.Count;
    }

    /// <summary>Removes the last fish added.</summary>
    public void RemoveFish(int amount)
    {
        for (int i = 0; i < amount && _roamers.Count > 0; i++)
        {
            var last = _roamers[_roamers.Count - 1];
            _roamers.RemoveAt(_roamers.Count - 1);
            if (last != null) Destroy(last.gameObject);
        }
        _childAmount = _roamers.Count;
    }

    /// <summary>A random point of the box, in world space.</summary>
    public Vector3 RandomPoint()
    {
        var c = transform.position + _posOffset;
        return new Vector3(c.x + Random.Range(-_spawnSphere.x, _spawnSphere.x), c.y + Random.Range(-_spawnSphere.y, _spawnSphere.y), c.z + Random.Range(-_spawnSphere.z, _spawnSphere.z));
    }
}

/// <summary>One fish of a school: swims to a waypoint in its controller's box, then picks another.</summary>
public class SchoolChild : MonoBehaviour
{
    /// <summary>Set by the controller that owns the fish (or found among its parents).</summary>
    [System.NonSerialized] public SchoolController _spawner;
    public Vector3 _wayPoint;
    public float _speed;
    public float _targetSpeed;
    public float _damping = 1.5f;
    public float _stuckCounter;

    void Start()
    {
        if (_spawner == null) _spawner = GetComponentInParent<SchoolController>();
        SetRandomWaypoint();
    }

    void Update()
    {
        if (_spawner == null) return;
        _speed = Mathf.MoveTowards(_speed, _targetSpeed, Time.deltaTime * _damping);
        var to = _wayPoint - transform.position;
        float dist = to.magnitude;
        if (dist <= _spawner._waypointDistance) { SetRandomWaypoint(); return; }
        var dir = to / dist;
        // turn towards the waypoint around the vertical axis, then swim along the heading
        float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        var want = Quaternion.Euler(0, yaw, 0);
        transform.rotation = Quaternion.Slerp(transform.rotation, want, Mathf.Clamp01(Time.deltaTime * _damping * 2));
        transform.position = Vector3.MoveTowards(transform.position, _wayPoint, _speed * Time.deltaTime);
        _stuckCounter = _speed < 0.01f ? _stuckCounter + Time.deltaTime : 0;
        if (_stuckCounter > 5) SetRandomWaypoint();
    }

    /// <summary>A new waypoint in the box and a new cruising speed.</summary>
    public void SetRandomWaypoint()
    {
        if (_spawner == null) { _wayPoint = transform.position; return; }
        _wayPoint = _spawner.RandomPoint();
        _targetSpeed = Random.Range(_spawner._minSpeed, _spawner._maxSpeed);
        _damping = Random.Range(_spawner._minDamping, _spawner._maxDamping);
        _stuckCounter = 0;
    }
}
