/*
 * Serializable min/max pair; randomValue draws between the bounds and returns min when the bounds
 * are reversed.
 */
using System;
using UnityEngine;

[Serializable]
public class Range {
  [SerializeField]
  private float _min;
  [SerializeField]
  private float _max;

  public Range (float min, float max)
  {
    _min = min;
    _max = max;
  }

  public float min { get { return _min; } }
  public float max { get { return _max;  } }

  public float randomValue { get {
      if (_max < _min) {
	return _min;
      }
      return UnityEngine.Random.Range (_min, _max);
    }
  }
}
