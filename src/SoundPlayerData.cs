/*
 * Holds the audio mixer, a ratio-to-decibel curve and a table that maps channel names to exposed
 * mixer parameters. Setting a channel scales the ratio by the channel's baseVolume and writes the
 * curve's decibel value to the mixer; reading inverts this by searching the curve for that decibel
 * value. State wraps an asset with a per-channel cache so reads hit the mixer only once per
 * channel.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

[PersistentScriptableObject]
public class SoundPlayerData : ScriptableObject
{
	[System.Serializable]
	public class ChannelData
	{
		public string volumeVar;
		public float baseVolume = 1;
	}
	
	[System.Serializable]
	public class ChannelMap
	{
		public string channel;
		public ChannelData data;
	}
	
	[SerializeField]
	AudioMixer _mainMixer;
	
	public AudioMixer MainMixer
	{
		get{ return _mainMixer; }
	}
	
	[SerializeField]
	AnimationCurve _volumeDbCurve;
	[SerializeField]
	ChannelMap[] _channels;
	
	public float MapVolume(float ratio)
	{
		return _volumeDbCurve.Evaluate(ratio);
	}
	
	ChannelData GetChannelData(string ch)
	{
		// Searches from the end, so a duplicate channel name resolves to its last entry; unknown
		// names give null.
		for(int i = _channels.Length - 1; i >= 0; --i)
		{
			if(_channels[i].channel == ch)
			{
				return _channels[i].data;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Bisection: each pass halves a..b, keeping the half whose ends differ in sign, and returns
	/// the last midpoint. Fifteen passes over a one-second key span leave an interval of about
	/// 0.00003.
	/// </summary>
	static float FindCurveRoot(AnimationCurve curve, float value, float a, float b, int max_iter = 10)
	{
		float c = b;
		for(int i = 0; i < max_iter; ++i)
		{
			c = (a + b)*0.5f;
			float fc = curve.Evaluate(c) - value;
			float fa = curve.Evaluate(a) - value;
			if(Mathf.Sign(fc) == Mathf.Sign(fa))
			{
				a = c;
			}
			else
			{
				b = c;
			}
		}
		return c;
	}
	
	static float FindCurveRoot(AnimationCurve curve, float value)
	{
		var keys = curve.keys;
		// Uses the first adjacent key pair whose values bracket the target, which assumes the
		// curve rises across it; with no bracketing pair the result is 0.
		for(int i = 1; i < keys.Length; ++i)
		{
			if(keys[i-1].value <= value && keys[i].value >= value)
			{
				return FindCurveRoot(curve, value, keys[i-1].time, keys[i].time, 15);
			}
		}
		return 0;
	}
	
	float GetChannelVolume(string ch)
	{
		var data = GetChannelData(ch);
		if(data != null)
		{
			float db;
			_mainMixer.GetFloat(data.volumeVar, out db);
			
			// Dividing by baseVolume undoes the scaling done when setting: with baseVolume 0.5,
			// setting 1 evaluates the curve at 0.5, and reading back gives 0.5 / 0.5 = 1.
			return FindCurveRoot(_volumeDbCurve, db) / data.baseVolume;
		}
		return 0;
	}
	
	void SetChannelVolume(string ch, float value)
	{
		var data = GetChannelData(ch);
		if(data != null)
		{
			value *= data.baseVolume;
			
			_mainMixer.SetFloat(data.volumeVar, _volumeDbCurve.Evaluate(value));
		}
	}
	
	public string[] GetChannelList()
	{
		string[] names = new string[_channels.Length];
		for(int i = 0; i < _channels.Length; ++i)
		{
			names[i] = _channels[i].channel;
		}
		return names;
	}
	
	public class State
	{
		SoundPlayerData data;
		/// <summary>
		/// Caches the unscaled ratio per channel as last set or first read.
		/// </summary>
		Dictionary<string, float> channelVolumes = new Dictionary<string, float>();
		public State(SoundPlayerData data)
		{
			this.data = data;
		}
		
		public SoundPlayerData Data
		{
			get{ return data; }
		}
		
		public float GetChannelVolume(string channel)
		{
			float v;
			// First read of a channel pulls its value from the mixer and stores it.
			if(!channelVolumes.TryGetValue(channel, out v))
			{
				v = data.GetChannelVolume(channel);
				channelVolumes[channel] = v;
			}
			return v;
		}
		
		public void SetChannelVolume(string channel, float v)
		{
			channelVolumes[channel] = v;
			data.SetChannelVolume(channel, v);
		}
		
		/// <summary>
		/// Every listed channel goes to ratio 1 in both the mixer and the cache.
		/// </summary>
		public void ResetChannels()
		{
			string[] names = data.GetChannelList();
			for(int i = 0; i < names.Length; ++i)
			{
				data.SetChannelVolume(names[i], 1);
				channelVolumes[names[i]] = 1;
			}
		}
	}
	
	public State MakeState()
	{
		return new State(this);
	}
}
