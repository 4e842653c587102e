using UnityEngine;

/// <summary>
/// Removes objects marked with a SpawnKillTag of a given name.
/// </summary>
public static class EntityTag
{
	/// <summary>
	/// Destroys the GameObject of every SpawnKillTag whose Name equals the tag.
	/// </summary>
	public static void RemoveAllWithTag(string tag)
	{
		SpawnKillTag[] tags = Object.FindObjectsOfType<SpawnKillTag>();
		for(int i = 0; i < tags.Length; ++i)
		{
			if(tags[i].Name == tag)
			{
				Object.Destroy(tags[i].gameObject);
			}
		}
	}
}
