/*
 * Static helpers for broadcasting messages, finding components by type or interface, and
 * instantiating prefabs under a parent with the prefab's local transform.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public static class GameObjectUtility
{
	
	/// <summary>
	/// Sends the message to every object FindObjectsOfType returns; objects without the method are
	/// skipped, and the total time is logged.
	/// </summary>
	public static void BroadcastToAll(string method, object value = null)
	{
		Stopwatch timer = Stopwatch.StartNew();
		
		GameObject[] all_objects = GameObject.FindObjectsOfType<GameObject>();
		for(int i = 0; i < all_objects.Length; ++i)
		{
			all_objects[i].SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
		
		timer.Stop();
		UnityEngine.Debug.Log("Broadcasting " + method + " to " + all_objects.Length + " objects took " + timer.ElapsedMilliseconds + " ms");
	}
	
	public static T GetComponentInChildrenAll<T>(GameObject go) where T : Component
	{
		// Passing true includes inactive children; returns the first match, or null when none
		// exist.
		var comps = go.GetComponentsInChildren<T>(true);
		if(comps.Length > 0)
		{
			return comps[0];
		}
		return null;
	}
	
	public static T GetOrAddComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if(comp == null)
		{
			comp = go.AddComponent<T>();
		}
		return comp;
	}
	
	public static T GetComponentInterface<T>(GameObject go) where T : class
	{
		var comps = go.GetComponents<Component>();
		// Walks components from last to first, so the last matching component on the object is
		// returned.
		for(int i = comps.Length - 1; i >= 0; --i)
		{
			var res = comps[i] as T;
			if(res != null)
			{
				return res;
			}
		}
		return null;
	}
	
	public static List<T> GetComponentsInterface<T>(GameObject go) where T : class
	{
		var comps = go.GetComponents<Component>();
		var res = new List<T>();
		// The list holds matches in reverse component order.
		for(int i = comps.Length - 1; i >= 0; --i)
		{
			var inst_res = comps[i] as T;
			if(inst_res != null)
			{
				res.Add(inst_res);
			}
		}
		return res;
	}
	
	/// <summary>
	/// Extension form for components; works the same as the GameObject overload below.
	/// </summary>
	public static T TransformInstantiate<T>(this T prefab, Transform parent) where T : Component
	{
		T new_inst = GameObject.Instantiate(prefab);
		var new_tf = new_inst.transform;
		var prefab_tf = prefab.transform;
		
		// Setting parent keeps the world pose, so the next lines reapply the prefab's local scale,
		// rotation and position relative to the new parent.
		new_tf.parent = parent;
		
		new_tf.localScale = prefab_tf.localScale;
		new_tf.localRotation = prefab_tf.localRotation;
		new_tf.localPosition = prefab_tf.localPosition;
		
		return new_inst;
	}
	
	public static GameObject TransformInstantiate(GameObject prefab, Transform parent)
	{
		GameObject new_inst = GameObject.Instantiate(prefab);
		var new_tf = new_inst.transform;
		var prefab_tf = prefab.transform;
		
		new_tf.parent = parent;
		
		new_tf.localScale = prefab_tf.localScale;
		new_tf.localRotation = prefab_tf.localRotation;
		new_tf.localPosition = prefab_tf.localPosition;
		
		return new_inst;
	}
}
