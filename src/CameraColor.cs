/*
 * Keeps a static registry of tint targets, each a sprite if _target is set or else the camera on
 * the same object. PushColorById finds the target with the matching _colorId and inserts a Tag
 * ordered by descending priority. Every push, release or Tag change recomputes the color from the
 * captured base, lerping toward each tag from lowest to highest priority, so the highest priority
 * applies last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tints the color of a given camera or sprite with
/// support for prioritized nested tints.
/// </summary>
public class CameraColor : MonoBehaviour {
	[SerializeField]
	private string _colorId;

	[SerializeField]
	private SpriteRenderer _target;

	/// <summary>
	/// Object used to tag the current color.
	/// </summary>
	public class Tag {
		/// <summary>
		/// This is null for a released tag or one from an unknown id; the setters then only store
		/// values.
		/// </summary>
		private CameraColor owner;
		private int prio;
		private Color color;
		private float blend;

		public Tag(int prio, Color color, CameraColor owner, float blend = 1.0f) {
			this.owner = owner;
			this.prio = prio;
			this.color = color;
			this.blend = blend;
		}

		public int Prio { get { return prio; } }

		public float Blend {
			get { return blend; }
			set {
				blend = value;
				if(owner != null) {
					owner.ColorUpdated(this);
				}
			}
		}

		public Color Color {
			get { return color; }
			set {
				color = value;
				if(owner != null) {
					owner.ColorUpdated(this);
				}
			}
		}

		/// <summary>
		/// Update color and blend with specific values.
		/// </summary>
		public void Update(Color color, float blend) {
			this.color = color;
			this.blend = blend;
			if(owner != null) {
				owner.ColorUpdated(this);
			}
		}

		/// <summary>
		/// Releases the tag, no color.
		/// </summary>
		public void Release() {
			var owner = this.owner;
			// Cleared before the callback so that a second Release does nothing.
			this.owner = null;
			if(owner != null) {
				owner.ReleaseTag(this);
			}
		}
	}
		
	abstract class RealColor {
		private Color baseColor;

		public abstract void SetColor(Color color);
		protected RealColor(Color color) {
			this.baseColor = color;
		}

		public Color GetBaseColor() {
			return baseColor;
		}

		public virtual void SetEmpty() {

		}
	}

	class CamColor : RealColor {
		private Camera savedCam;

		public CamColor(Camera cam) : base(cam.backgroundColor) {
			savedCam = cam;
		}

		public override void SetColor(Color color) {
			savedCam.backgroundColor = color;
		}
	}

	class SpriteColor : RealColor {
		private SpriteRenderer savedSprite;

		public SpriteColor(SpriteRenderer spr) : base(spr.color) {
			this.savedSprite = spr;
		}

		public override void SetColor(Color color) {
			// Re-enabled because SetEmpty hides the sprite once no tags remain.
			savedSprite.enabled = true;
			savedSprite.color = color;
		}

		public override void SetEmpty() {
			savedSprite.enabled = false;
		}
	}

	RealColor realColor;

	static List<CameraColor> allColors = new List<CameraColor>();

	void Awake() {
		if(!allColors.Contains(this)) {
			allColors.Add(this);
		}
	}

	void OnDestroy() {
		allColors.Remove(this);
	}

	private RealColor GetRealColor() {
		// Created on first use, so the base color is whatever the sprite or camera shows at the
		// first push or release.
		if(realColor == null) {
			if(_target != null) {
				realColor = new SpriteColor(_target);
			} else {
				realColor = new CamColor(GetComponent<Camera>());
			}
		}
		return realColor;
	}

	private void ColorUpdated(Tag tag) {
		var realCol = GetRealColor();
		var col = realCol.GetBaseColor();
		// For example, with a white base and tags [red prio 2 blend 1, blue prio 1 blend 0.5],
		// blue is applied first to give (0.5,0.5,1), then red gives pure red.
		for(int i = allTags.Count - 1; i >= 0; --i) {
			var tag2 = allTags[i];
			col = Color.Lerp(col, tag2.Color, tag2.Blend);
		}
		realCol.SetColor(col);
		// SetColor runs first, so the base color is restored even for a camera, which has no
		// SetEmpty override.
		if(allTags.Count == 0) {
			realCol.SetEmpty();
		}
	}

	List<Tag> allTags = new List<Tag>();

	private void ReleaseTag(Tag tag) {
		int index = allTags.IndexOf(tag);
		if(index != -1) {
			allTags.RemoveAt(index);
		}
		ColorUpdated(tag);
	}

	private Tag PushColor(int prio, Color color, float blend) {
		var tag = new Tag(prio, color, this, blend);
		bool found = false;
		for(int i = 0; i < allTags.Count; ++i) {
			// A new tag goes before the first lower priority, so a newcomer with equal priority
			// lands after the existing ones. It is then applied earlier, and the older tag wins.
			if(prio > allTags[i].Prio) {
				allTags.Insert(i, tag);
				found = true;
				break;
			}
		}
		if(!found) {
			allTags.Add(tag);
		}
		ColorUpdated(tag);
		return tag;
	}

	/// <summary>
	/// Pushes a color tag onto the tint with the given id, ordered by priority.
	/// </summary>
	/// <returns>The color by identifier.</returns>
	/// <param name="id">Color id.</param>
	/// <param name="color">Color for tint.</param>
	/// <param name="prio">Priority.</param>
	/// <param name="blend">Lerp amount.</param>
	public static Tag PushColorById(string id, Color color, int prio, float blend = 1.0f) {
		// Refills from the scene only when the list is empty.
		if(allColors.Count == 0) {
			allColors = new List<CameraColor>(GameObject.FindObjectsOfType<CameraColor>());
		}

		// With duplicate ids, the last registered instance wins.
		for(int i = allColors.Count - 1; i >= 0; --i) {
			if(allColors[i]._colorId == id) {
				return allColors[i].PushColor(prio, color, blend);
			}
		}

		Debug.LogWarning("No such color id found: " + id);
		// A detached tag lets callers use the setters and Release without null checks; it tints
		// nothing.
		return new Tag(prio, color, null, 1.0f);
	}
}
