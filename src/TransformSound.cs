/*
 * Pooled follower whose enabled flag marks it busy; each LateUpdate moves the assigned AudioSource
 * to the followed transform, freeing itself once source or target is gone.
 */
using UnityEngine;

public class TransformSound : MonoBehaviour
{
	AudioSource source;
	Transform follow;
	
	public void Init(AudioSource source, Transform followTransform)
	{
		this.source = source;
		this.follow = followTransform;
		
		enabled = true;
	}
	
	public void Free()
	{
		source = null;
		
		enabled = false;
	}
	
	public bool IsFree
	{
		get{ return !enabled; }
	}
	
	void LateUpdate()
	{
		if(source == null)
		{
			enabled = false;
			return;
		}
		
		if(follow != null)
		{
			source.transform.position = follow.position;
		}
		else
		{
			Free();
		}
	}
}
