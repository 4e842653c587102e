/*
 * Keeps countdown timers that its Update decrements each frame by Time.deltaTime. Locals lazily
 * finds or makes a shared instance under the free system root. A timer stays registered until
 * Destroy removes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerOwner : MonoBehaviour
{
	public class Timer
	{
		TimerOwner owner;
		float timer;
		
		public Timer(TimerOwner owner, float startTime)
		{
			this.owner = owner;
			timer = startTime;
		}
		
		public void Reset(float time)
		{
			timer = time;
		}
		
		/// <summary>
		/// The count keeps going below zero, so IsDone stays true until Reset.
		/// </summary>
		public bool IsDone
		{
			get { return timer <= 0; }
		}
		
		public void Destroy()
		{
			// Clearing owner first makes a repeated Destroy do nothing.
			var o = owner;
			owner = null;
			
			if(o != null)
			{
				o.FreeTimer(this);
			}
		}
		
		/// <summary>
		/// Returns whether time remains; the owner's loop ignores this result.
		/// </summary>
		public bool Update(float dt)
		{
			timer -= dt;
			return timer > 0;
		}
	}
	
	static TimerOwner instance;
	List<Timer> timers = new List<Timer>();
	
	public Timer MakeTimer(float startTime = 0)
	{
		var t = new Timer(this, startTime);
		timers.Add(t);
		return t;
	}
	
	void FreeTimer(Timer t)
	{
		timers.Remove(t);
	}
	
	void Update()
	{
		float dt = Time.deltaTime;
		for(int i = timers.Count - 1; i >= 0; --i)
		{
			timers[i].Update(dt);
		}
	}
	
	public static TimerOwner Locals
	{
		get
		{
			if(instance == null)
			{
				instance = SystemRoot.FindOrMakeSystemObject<TimerOwner>("LocalTimers", true);
			}
			return instance;
		}
	}
}
