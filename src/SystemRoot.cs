/*
 * Provides a lazily found or created SystemRoot that survives scene loads and parents system
 * objects and shared prefab instances. Objects made with free set go under a separate top-level
 * FreeSystems object instead. FindOrMakeSystemObject reuses any existing component of the type
 * before creating one, and GetSharedPrefab keeps one instance per prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemRoot : MonoBehaviour
{
	#region Static
	/// <summary>
	/// Maps each prefab to its single shared instance.
	/// </summary>
	static Dictionary<Component, Component> prefabLookup = new Dictionary<Component, Component>();
	
	static SystemRoot savedInstance;
	static SystemRoot Instance
	{
		get
		{
			// Reuses a SystemRoot already in the scene, otherwise creates one.
			if(savedInstance == null)
			{
				var obj = GameObject.FindObjectOfType(typeof(SystemRoot)) as SystemRoot;
				if(obj == null)
				{
					var res_obj = new GameObject("SystemRoot");
					obj = res_obj.AddComponent<SystemRoot>();
				}
				savedInstance = obj;
				GameObject.DontDestroyOnLoad(savedInstance);
			}
			return savedInstance;
		}
	}
	#endregion
	
	#region Instanced
	Transform savedFreeRoot;
	
	Transform FreeRoot
	{
		get
		{
			if(savedFreeRoot == null)
			{
				var root = new GameObject("FreeSystems");
				
				savedFreeRoot = root.transform;
			}
			return savedFreeRoot;
		}
	}
	#endregion
	
	#region Utility
	public static GameObject MakeSystemObject(string name, bool free = false)
	{
		var obj = new GameObject(name);
		var root = free ? Instance.FreeRoot : Instance.transform;
		var tf = obj.transform;
		tf.parent = root;
		tf.localScale = Vector3.one;
		
		return obj;
	}
	
	public static T FindOrMakeSystemObject<T>(string name, bool free = false) where T : Component
	{
		// Any existing component of type T counts, whatever its object's name.
		var comp = GameObject.FindObjectOfType(typeof(T)) as T;
		if(comp == null)
		{
			var obj = MakeSystemObject(name, free);
			comp = obj.AddComponent(typeof(T)) as T;
		}
		return comp;
	}
	
	public static T GetSharedPrefab<T>(T prefab) where T : Component
	{
		Component obj;
		
		// Recreates the instance when it was never made or has since been destroyed.
		if(!prefabLookup.TryGetValue(prefab, out obj) || obj == null)
		{
			obj = Instantiate(prefab);
			// Copying the name drops the suffix Instantiate adds.
			obj.name = prefab.name;
			obj.transform.parent = Instance.transform;
			
			prefabLookup[prefab] = obj;
		}
		
		return obj as T;
	}
	#endregion
}
