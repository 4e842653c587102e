/*
 * Each tag adds itself to a static list on Awake and removes itself on OnDestroy, so GetTagByName
 * can find live tags by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class FollowerTag : MonoBehaviour
{
	static List<FollowerTag> allTags = new List<FollowerTag>();
	
	[SerializeField]
	string _name;
	public string TagName
	{
		get
		{
			// An empty serialized name falls back to the GameObject's name.
			return !string.IsNullOrEmpty(_name) ? _name : name;
		}
	}
	
	void Awake()
	{
		allTags.Add(this);
	}
	
	void OnDestroy()
	{
		allTags.Remove(this);
	}
	
	public static FollowerTag GetTagByName(string name)
	{
		// Scans newest first, so on duplicate names the most recently awakened tag wins.
		for(int i = allTags.Count - 1; i >= 0; --i)
		{
			if(allTags[i].TagName == name)
			{
				return allTags[i];
			}
		}
		return null;
	}
}
