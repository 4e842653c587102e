/*
 * Component exposing a serialized name, with no fallback when empty.
 */
using UnityEngine;

public class SpawnKillTag : MonoBehaviour
{
	[SerializeField]
	string _name;
	public string Name
	{
		get
		{
			return _name;
		}
	}
}
