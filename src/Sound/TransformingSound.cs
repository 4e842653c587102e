/*
 * Plays a clip through a BasicSoundData and, once it holds an AudioSource, borrows a
 * TransformSound from the owning SoundPlayer so the source follows the target transform. The
 * follower is returned to the pool on Stop or when the data gives up its source. Most properties
 * pass straight through to the data.
 */
using UnityEngine;

namespace Sound
{
	public class TransformingSound : ISound
	{
		SoundPlayer owner;
		Transform follow;
		TransformSound follower;
		
		BasicSoundData data = new BasicSoundData(1, 1);
		
		Transform target;
		
		public TransformingSound(SoundPlayer owner, SoundClip clip, Transform target, object ctx)
		{
			this.owner = owner;
			this.data.clip = clip;
			this.data.sndContext = ctx;
			this.target = target;
		}
		
		public void Play()
		{
			data.Play(this, owner, null);
			
			// A follower is taken only when data.Play obtained a source; if the pool has no free
			// follower, the sound is stopped at once.
			if(data.source != null)
			{
				follower = owner.GetFreeTransformSound();
				
				if(follower != null)
				{
					follower.Init(data.source, target);
				}
				else
				{
					Stop();
				}
			}
		}
		
		public void PlayQueued(ISound otherSound)
		{
			data.Play(this, owner, otherSound);
		}
		
		public void Pause()
		{
			data.Pause();
		}
		
		public void Stop()
		{
			data.Stop(owner);
			
			// Freeing and clearing the follower lets a second Stop skip this step.
			if(follower != null)
			{
				follower.Free();
				follower = null;
			}
		}
		
		public bool FreeSource(AudioSource src, bool forced)
		{
			// The follower is released only when the data actually gave up this source; otherwise
			// the follower keeps tracking it.
			if( data.FreeSource(src, forced) )
			{
				if(follower != null)
				{
					follower.Free();
					follower = null;
				}
				return true;
			}
			return false;
		}
		
		public SoundClip CurrentClip
		{
			get{ return data.clip; }
		}
		public float Volume
		{
			get{ return data.Volume; }
			set{ data.Volume = value; }
		}
		public float Pitch
		{
			get{ return data.Pitch; }
			set{ data.Pitch = value; }
		}
		public float CurrentTime
		{
			get { return data.CurrentTime; }
		}
		public float ClipLength
		{
			get { return data.ClipLength; }
		}
		public bool IsPlaying
		{
			get { return data.IsPlaying; }
		}
		
		public void SetPosition(Vector3 pos)
		{
			data.SetPos(pos);
		}
	}
}
