/*
 * Abstract animation component: subclasses implement playing, stacking and popping clips, and on
 * Start the serialized start clip, if it is set, is played through PlayAnim.
 */
using UnityEngine;

public abstract class BaseAnimation : MonoBehaviour
{
    [SerializeField]
    private string _startAnim = null;

    public abstract void PlayAnim(string name);
    public abstract bool IsPlaying();

    void Start()
    {
        if (!string.IsNullOrEmpty(_startAnim))
            PlayAnim(_startAnim);
    }

    public abstract AnimState PushAnim(string name, bool matchOffset);
    public abstract void PopAnim(AnimState state);

    public struct AnimState
    {
        public object tag;
        public AnimState(object tag)
        { this.tag = tag; }

        /// <summary>
        /// A state is valid only when it carries a tag; the default struct has none.
        /// </summary>
        public bool IsValid {
            get {
                return tag != null;
            }
        }
    }
}
