/*
 * On enable, asks the music selector to play the song on the layer unless it is already current.
 * With _playEveryEnable off, this happens only on the first enable.
 */
using UnityEngine;

public class MusicActivator : MonoBehaviour
{
    [SerializeField]
    private MusicSong _song;
    [SerializeField]
    private MusicLayer _layer;
    [SerializeField]
    private float _fadeTime;
    [SerializeField]
    private bool _playOnActivate;

    bool didPlay = false;
    [SerializeField]
    private bool _playEveryEnable = true;

    private void DoPlay()
    {
        // Skipping the current song avoids restarting it.
        if (MusicSelector.Instance.CurrentSong(_layer) != _song) {
            MusicSelector.Instance.PlaySong(_layer, _song, _fadeTime);
        }
    }

    void OnEnable()
    {
        if(!_playOnActivate)
            return;

        if(!didPlay || _playEveryEnable) {
            DoPlay();
            didPlay = true;
        }
    }
}
