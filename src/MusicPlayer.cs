/*
 * Lazily created music system with two track players. One track is the main one. A crossfade
 * starts the new song on another track and makes that track main, while the old track fades out. A
 * song marked as a friend of the old one starts at the old song's playback time and is
 * sample-aligned at the end of the frame. The volume setting is applied to every track.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayer : MonoBehaviour
{
    int mainTrackIndex = 0;
    TrackPlayer[] musicTracks = new TrackPlayer[2];
    float volume = 1;

    static MusicPlayer instance = null;
    public static MusicPlayer Instance
    {
        get {
            if (instance == null) {
                // The found or made object is kept across scene loads.
                instance = SystemRoot.FindOrMakeSystemObject<MusicPlayer>("MusicPlayer", false);
                DontDestroyOnLoad(instance);
            }

            return instance;
        }
    }

    public static bool InstanceExists
    {
        get {
            return instance != null;
        }
    }

    void Awake()
    {
        for (int i = 0; i < musicTracks.Length; ++i) {
            if (musicTracks[i] == null) {
                musicTracks[i] = gameObject.AddComponent<TrackPlayer>();
            }
        }

        // Takes the volume from the first track, and the setter pushes it to every track.
        MusicVolume = musicTracks[0].Volume;
    }

    IEnumerator syncFix(TrackPlayer toSync, TrackPlayer withSource)
    {
        // Copies the sample position after the frame ends, and only if both tracks still exist and
        // are playing.
        yield return new WaitForEndOfFrame();

        if (toSync != null && withSource != null && toSync.AudioSource.isPlaying && withSource.AudioSource.isPlaying) {
            toSync.AudioSource.timeSamples = withSource.AudioSource.timeSamples;
        }
    }

    public MusicSong CurrentSong {
        get {
            return musicTracks[mainTrackIndex].CurrentSong;
        }
    }

    public float MusicVolume {
        get {
            return volume;
        }
        set {
            volume = value;

            foreach (TrackPlayer tr in musicTracks) {
                tr.Volume = volume;
            }
        }
    }

    public void PlaySong(MusicSong song, float crossFadeTime = 0)
    {
        // With no song or no fade, the main track is reused: it is stopped, then restarted with
        // the new song if there is one.
        if (song == null || crossFadeTime == 0) {
            musicTracks[mainTrackIndex].StopSong(crossFadeTime);
            if (song != null) {
                musicTracks[mainTrackIndex].PlaySong(song, crossFadeTime, 0);
            }
        }
        else {
            MusicSong oldSong = musicTracks[mainTrackIndex].CurrentSong;
            float songStartTime = 0;
            bool isFriends = false;
            if (oldSong != null && oldSong.HasFriend(song)) {
                // A friend song starts at the negated current time of the old song, and the fade
                // is cut to 60%: a 2 s fade becomes 1.2 s.
                songStartTime = -oldSong.CurrentTime;
                crossFadeTime *= 0.6f;
                isFriends = true;
            }

            musicTracks[mainTrackIndex].StopSong(crossFadeTime);

            float minWeight = float.MaxValue;
            int newIndex = -1;
            // Picks a free non-main track, otherwise the quietest one; with two tracks this is the
            // other track.
            for (int i = 0; i < musicTracks.Length; ++i) {
                if (i == mainTrackIndex)
                    continue;

                if (musicTracks[i].CurrentSong == null) {
                    newIndex = i;
                    break;
                }

                if (musicTracks[i].Volume < minWeight) {
                    minWeight = musicTracks[i].Volume;
                    newIndex = i;
                }
            }

            musicTracks[newIndex].PlaySong(song, crossFadeTime, songStartTime);

            if (isFriends) {
                StartCoroutine(syncFix(musicTracks[newIndex], musicTracks[mainTrackIndex]));
            }

            // The new track becomes main, so the next call fades it out.
            mainTrackIndex = newIndex;
        }
    }

    public void StopSong(float fadeTime = 0)
    {
        musicTracks[mainTrackIndex].StopSong(fadeTime);
    }
}
