/*
 * Frame-by-frame sprite animation with a base clip and an optional pushed overlay clip. Each
 * clip's timer counts frames and advances by deltaTime times the clip speed. At the end, a clip
 * either loops or switches to its next clip by name. While an overlay is active, only the overlay
 * draws to the renderer, and the base clip keeps advancing unseen. Update disables the component
 * once the base state has no clip, and IsPlaying reports that enabled flag.
 */
using UnityEngine;

public class SpriteAnimation : BaseAnimation
{
    [System.Serializable]
    public class Anim
    {
        public string name;
        public Sprite[] sprites;
        public string next = null;
        public bool loop = false;
        public float speed = 1;

        /// <summary>
        /// Length is in frames, the number of sprites, so timers are measured in frames.
        /// </summary>
        public float Length
        {
            get {
                return sprites.Length;
            }
        }
    }

    [SerializeField]
    private Anim[] _anims;
    [SerializeField]
    private SpriteRenderer _renderer;

    private class State
    {
        public Anim anim;
        public float timer;
    }

    private State topState = null;
    private State currState = new State();

    void StartAnim(State target, Anim anim, bool withGfx)
    {
        target.anim = anim;
        target.timer = 0;

        if(withGfx) {
            // Only a state that draws shows its first sprite immediately.
            _renderer.sprite = anim.sprites[0];
        }

        // Enabling the component lets Update resume advancing the states.
        enabled = true;
    }

    //Returns False if end of animations
    bool FinishAnim(State target, Anim anim, bool withGfx)
    {
        // The clip is cleared before the lookup, so an unknown next name leaves the state empty. A
        // null next keeps the finished clip and returns false.
        if(anim.next != null) {
            target.anim = null;
            Anim next = GetAnim(anim.next);
            if(next != null) {
                StartAnim(target, next, withGfx);
                return true;
            }
        }

        return false;
    }

    Anim GetAnim(string name)
    {
        for(int i = _anims.Length - 1; i>= 0; --i)
        {
            Anim anim = _anims[i];
            if (anim.name == name)
                return anim;
        }

        return null;
    }

    public override void PlayAnim(string name)
    {
        Anim anim = GetAnim(name);
        if (anim != null) {
            // The base clip draws its first sprite only if no overlay is on top.
            StartAnim(currState, anim, topState == null);
        }
    }

    public override bool IsPlaying()
    {
        return enabled;
    }

    public override AnimState PushAnim(string name, bool matchOffset)
    {
        Anim anim = GetAnim(name);
        if(anim != null) {
            topState = new State();
            StartAnim (topState, anim, true);

            // Offset matching keeps relative progress: a base clip at frame 3 of 6 starts a
            // 10-frame overlay at frame 5.
            if(matchOffset && currState.anim != null) {
                float percent = currState.timer / currState.anim.Length;
                topState.timer = percent * anim.Length;
            }

            return new AnimState(topState);
        }
        // An unknown name yields an invalid state.
        return new AnimState();
    }

    public override void PopAnim(AnimState state)
    {
        // Only the handle of the current overlay pops it; stale handles are ignored.
        if(topState != null && state.tag == topState) {
            topState = null;
        }
    }

    bool UpdateState(State state, bool withGfx)
    {
        int prevSprite = (int)state.timer;
        state.timer += Time.deltaTime * state.anim.speed;

        float realTimer = state.timer;
        if (state.anim.loop) {
            realTimer = Mathf.Repeat(state.timer, state.anim.Length);
        }

        // Clamping makes a non-looping clip past its end hold its last sprite.
        int curSprite = Mathf.Min(state.anim.sprites.Length - 1, (int)realTimer);

        if(withGfx && prevSprite != curSprite) {
            _renderer.sprite = state.anim.sprites[curSprite];
        }

        // A looping 4-frame clip at timer 4.3 wraps to 0.3.
        if(state.timer >= state.anim.Length) {
            if(state.anim.loop) {
                state.timer = realTimer;
            }
            else {
                return FinishAnim(state, state.anim, withGfx);
            }
        }

        return true;
    }

    void Update()
    {
        if(currState.anim == null) {
            enabled = false;
        }
        else {
            if(topState != null) {
                if (!UpdateState(topState, true)) {
                    // When the overlay ends, the base clip draws again from this update on, at
                    // its next frame change.
                    topState = null;
                }

                // The base clip still advances under an overlay, and draws only once the overlay
                // is gone.
                UpdateState(currState, topState == null);
            }
            else {
                UpdateState(currState, true);
            }
        }
    }
}
