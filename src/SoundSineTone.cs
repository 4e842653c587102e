using UnityEngine;
using Sound;

public class SoundSineTone : MonoBehaviour
{
	#pragma warning disable 0414
	
	[SerializeField]
	AnimationCurve _waveForm;
	
	[SerializeField]
	float _freq = 440;
	
	float timer = 0;
	
	void OnAudioFilterRead(float[] data, int channels)
	{
		// Phase advances by _freq / 48000 per sample frame. At 440 Hz that is about 0.00917 of a
		// waveform cycle. Wrapping it at each frame keeps it in 0..1, so the curve is sampled over
		// one period.
		float time_delta = _freq / 48000f;
		int count = data.Length;
		if(channels == 2)
		{		
			for (int i = 0; i < count; i += channels)
			{
				timer = Mathf.Repeat(timer + time_delta, 1);
				data[i] = data[i + 1] = _waveForm.Evaluate(timer);
			}
		}
		else
		{		
			for (int i = 0; i < count; i += channels)
			{
				timer = Mathf.Repeat(timer + time_delta, 1);
				data[i] = _waveForm.Evaluate(timer);
			}
		}
	}
}
