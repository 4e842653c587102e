using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Camera shake effect.
/// </summary>
public class CameraUpdaterShake : CameraUpdater {
	[SerializeField]
	private string _shakeTag;

	[SerializeField]
	private Vector3 _shakeX = Vector3.right;

	[SerializeField]
	private Vector3 _shakeY = Vector3.forward;

	static List<CameraUpdaterShake> allShakers = new List<CameraUpdaterShake>();

	/// <summary>
	/// A shake generating object.
	/// </summary>
	public class Oscillator {
		Vector2 mask;
		Vector2 O;
		Vector2 V;
		float amp;
		float cutoff;
		CameraUpdaterShake owner;

		public Oscillator(CameraUpdaterShake owner, Vector2 mask,
			float freq, float amp, float cutoff) {
			this.owner = owner;
			this.mask = mask;
			// A random start offset into the noise field makes each oscillator differ.
			O = Rand(0, 100);
			// A random direction with length freq; the epsilon avoids dividing by zero.
			V = Rand(freq, freq);
			this.amp = amp;
			this.cutoff = cutoff;
		}

		static Vector2 Rand(float min, float max) {
			var V = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
			// Scales a random direction to a length between min and max.
			return Random.Range(min, max) * V / (V.magnitude + 0.00001f);
		}

		static float ToRange(float x) {
			// Maps noise from 0..1 into -1..1.
			return x * 2 - 1;
		}

		/// <summary>
		/// Limits magnitude to c keeping sign; e.g. x -3, c 2 gives -2.
		/// </summary>
		static float AbsClamp(float x, float c) {
			var a = Mathf.Abs(x);
			if(a > c) {
				x *= (c / a);
			}
			return x;
		}

		/// <summary>
		/// Gets or sets the amplitude.
		/// </summary>
		/// <value>The amplitude.</value>
		public float Amplitude {
			get { return amp; }
			set { amp = value; }
		}

		/// <summary>
		/// returns the position of the object which spawned the
		/// shaker.
		/// </summary>
		/// <value>The owner position.</value>
		public Vector3 OwnerPos {
			get { return (owner != null) ? owner.transform.position : Vector3.zero; }
		}

		/// <summary>
		/// Stop the shake effect.
		/// </summary>
		public void Stop() {
			var owner = this.owner;
			// Owner cleared first so repeated Stop calls are harmless.
			this.owner = null;
			if(owner != null) {
				owner.RemoveOscillator(this);
			}
		}

		/// <summary>
		/// Update the shaker over time.
		/// </summary>
		/// <returns>The shake amount.</returns>
		/// <param name="dt">Change in time.</param>
		public Vector2 Update(float dt) {
			O += V * dt;
			float Rx = ToRange(Mathf.PerlinNoise(O.x, O.y)) * mask.x * amp;
			// Swapped, negated coordinates sample a different part of the field so the axes are
			// not correlated.
			float Ry = ToRange(Mathf.PerlinNoise(-O.y, O.x)) * mask.y * amp;
			// A cutoff of zero or less disables clamping.
			if(cutoff > 0) {
				Rx = AbsClamp(Rx, cutoff);
				Ry = AbsClamp(Ry, cutoff);
			}
			return new Vector2(Rx, Ry);
		}
	}

	private void Awake() {
		allShakers.Add(this);
	}

	private void OnDestroy() {
		allShakers.Remove(this);
	}

	private List<Oscillator> shakers = new List<Oscillator>();

	/// <summary>
	/// Adds a new oscillator to this shaker.
	/// </summary>
	/// <returns>The new oscillator.</returns>
	/// <param name="mask">Axis mask.</param>
	/// <param name="freq">Freq.</param>
	/// <param name="amp">Amp.</param>
	/// <param name="cutoff">Cutoff.</param>
	public Oscillator PushOscillator(Vector2 mask, float freq, float amp, float cutoff) {
		var result = new Oscillator(this, mask, freq, amp, cutoff);
		shakers.Add(result);
		return result;
	}

	private void RemoveOscillator(Oscillator osc) {
		shakers.Remove(osc);
	}

	public override Vector3 UpdateFinalPos(Vector3 P, float dt) {
		var adj = Vector3.zero;
		// Backwards, so an oscillator removed while iterating does not skip another.
		for(int i = shakers.Count - 1; i >= 0; --i) {
			var S = shakers[i].Update(dt);
			adj += S.x * _shakeX + S.y * _shakeY;
		}
		return P + adj;
	}

	/// <summary>
	/// Gets a shaker by tag.
	/// </summary>
	/// <returns>The shaker.</returns>
	/// <param name="tag">Tag.</param>
	/// <param name="getAny">If set to <c>true</c> get any.</param>
	public static CameraUpdaterShake GetShaker(string tag, bool getAny) {
		for(int i = allShakers.Count - 1; i >= 0; --i) {
			if(allShakers[i]._shakeTag == tag) {
				return allShakers[i];
			}
		}
		// Falls back to the first registered shaker when no tag matches.
		if(getAny && allShakers.Count > 0) {
			return allShakers[0];
		}
		return null;
	}
}
