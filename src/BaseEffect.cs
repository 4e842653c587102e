using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A basic effect.
/// </summary>
public class BaseEffect : MonoBehaviour {
	[SerializeField]
	private bool _rotate;

	[SerializeField]
	private bool _move = true;

	[SerializeField]
	private SoundClip _snd;

	[SerializeField]
	private bool _freeSound;

	public interface IUpdatableEffect {
		void UpdateEffect(float dt);
		bool IsActive { get; }
	}

	public interface ILateUpdatableEffect {
		void LateUpdateEffect(float dt);
		bool IsActive { get; }
	}

	public struct Data {
		public Transform target;
		public object sndCtx;

		public Data(Transform target, object ctx = null) {
			this.target = target;
			this.sndCtx = ctx;
		}
	}

	private Data currentData;
	private Vector3 offset;
	private Quaternion startRot;
	private BaseEffectComp[] comps;
	private IUpdatableEffect[] updatables;
	private ILateUpdatableEffect[] lateUpdatables;
	private ISound snd;

	private bool isActive;
	private bool isStopped;
	private EffectFactory owner;

	/// <summary>
	/// Determines whether this instance is active.
	/// </summary>
	/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
	public bool IsActive {
		get { return isActive; }
	}

	/// <summary>
	/// Gets the factory used to create this effect.
	/// </summary>
	/// <value>The factory.</value>
	public EffectFactory Factory { get { return owner; } }

	private static void AddInterface<T>(BaseEffectComp comp,
		ref List<T> list) where T : class {
		var impl = comp as T;
		if(impl != null) {
			if(list == null) {
				list = new List<T>();
			}
			list.Add(impl);
		}
	}

	/// <summary>
	/// Setup the specified base object prefab.
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	public void Setup(BaseEffect prefab) {
		isActive = false;
		isStopped = false;

		// Offset and rotation come from the prefab so pooled copies match it whatever their
		// current transform.
		offset = prefab.transform.localPosition;
		startRot = prefab.transform.localRotation;

		// Components are gathered and initialised only once per pooled object.
		if(comps == null) {
			List<IUpdatableEffect> updatables = null;
			List<ILateUpdatableEffect> lateUpdatables = null;
			// GetComponentsInChildren skips inactive children by default, so components must be
			// active at setup.
			comps = GetComponentsInChildren<BaseEffectComp>();
			for(int i = 0; i < comps.Length; ++i) {
				var comp = comps[i];
				comp.Init(this);
				AddInterface(comp, ref updatables);
				AddInterface(comp, ref lateUpdatables);
			}
			if(updatables != null) {
				this.updatables = updatables.ToArray();
			}
			if(lateUpdatables != null) {
				this.lateUpdatables = lateUpdatables.ToArray();
			}
		}
	}

	/// <summary>
	/// Enable the specified effect at the given target.
	/// </summary>
	/// <param name="data">Target and sound context.</param>
	/// <param name="owner">Factory owning this effect.</param>
	public void Enable(Data data, EffectFactory owner) {
		this.owner = owner;
		
		isActive = true;
		isStopped = false;

		if(data.target != null) {
			SetToTransform(data.target);
		}

		// Activated before the components are enabled, and currentData is set before the next
		// Update checks the target.
		this.gameObject.SetActive(true);
		this.currentData = data;
		for(int i = comps.Length - 1; i >= 0; --i) {
			comps[i].Enable(data);
		}

		if(_snd != null) {
			this.snd = SoundPlayer.Instance.CreateTransformSound(_snd,
				data.target, true, data.sndCtx);
			// A free sound plays out on its own, so Stop will not cut it.
			if(_freeSound) {
				this.snd = null;
			}
		}
	}

	/// <summary>
	/// Stops the effect. Wait for various sub-effects to finish out.
	/// </summary>
	public void Stop() {
		if(snd != null && snd.IsPlaying) {
			snd.Stop();
		}
		snd = null;
		isStopped = true;
		for(int i = comps.Length - 1; i >= 0; --i) {
			var ec = comps[i];
			if(ec != null) {
				ec.Stop();
			}
		}
	}

	/// <summary>
	/// Force the effect to cease, and return it to the factory.
	/// </summary>
	private void Disable() {
		isActive = false;
		this.gameObject.SetActive(false);
		var owner = this.owner;
		this.owner = null;
		if(owner != null) {
			owner.FreeEffect(this);
		}
	}

	/// <summary>
	/// Set up to follow some target.
	/// </summary>
	/// <param name="target">Target.</param>
	private void SetToTransform(Transform target) {
		if(_move) {
			// Offset is in world space, so it does not rotate with the target.
			this.transform.position = offset + target.position;
			if(_rotate) {
				this.transform.localRotation = target.rotation * startRot;
			}
		}
	}

	void Update() {
		if(isActive) {
			if(updatables != null) {
				float dt = Time.deltaTime;
				for(int i = updatables.Length - 1; i >= 0; --i) {
					var up = updatables[i];
					if(up.IsActive) {
						up.UpdateEffect(dt);
					}
				}
			}
			// Losing or deactivating the target stops the effect; it is returned to the pool only
			// after every component reports inactive.
			if(!isStopped) {
				// check for validity of the target.
				if(currentData.target == null ||
					!currentData.target.gameObject.activeInHierarchy) {
					Stop();
				}
			} else {
				if(comps != null) {
					for(int i = comps.Length - 1; i >= 0; --i) {
						if(comps[i].IsActive) {
							return;
						}
					}
				}
				Disable();
			}
		}
	}

	void LateUpdate() {
		if(isActive) {
			// Check to see if the target exists.
			if(currentData.target != null && currentData.target.gameObject.activeInHierarchy) {
				SetToTransform(currentData.target);
			}

			if(lateUpdatables != null) {
				float dt = Time.deltaTime;
				for(int i = lateUpdatables.Length - 1; i >= 0; --i) {
					var up = lateUpdatables[i];
					if(up.IsActive) {
						up.LateUpdateEffect(dt);
					}
				}
			}
		}
	}

	void Start() {
		if(comps == null) {
			// Objects placed in a scene rather than spawned set themselves up from their own
			// transform.
			Setup(this);	// Setup on play.
		}
	}
}
