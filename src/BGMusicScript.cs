/*
 * Plays background music from the musics array according to the stored settings in ConfigScript.
 * Start picks the first track once: entry 0 looped in default mode, a random non-looping entry in
 * shuffle mode, or a looped genre match otherwise. Update watches a changed flag that other code
 * sets in PlayerPrefs, stops every source, restarts the new choice and clears the flag. In shuffle
 * mode Update also starts another random track whenever nothing is playing.
 */
using UnityEngine;

public class BGMusicScript : MonoBehaviour
{
    [System.Serializable]
    public class Music {
        public AudioSource audioSource;
        public string title;
        public string genre;
        public string author;
    }

    public Music[] musics;

    /// <summary>
    /// Index of the last shuffled track, so the next pick differs; it starts at 0, so a first
    /// shuffle pick made in Update also skips entry 0.
    /// </summary>
    private int previousMusicIndex;
    private bool isShuffleMusicPlaying;

    private void Start() {
        if (ConfigScript.getMusicStatus() == false) {
            return;
        }
        if (ConfigScript.IsBackgroundMusicDefault()) {
            // Looping keeps isPlaying true, so the shuffle check in Update never treats this track
            // as finished.
            musics[0].audioSource.loop = true;
            musics[0].audioSource.Play();
        } else if (ConfigScript.IsBackgroundMusicShuffle()) {
            int musicIndex = Random.Range(0, musics.Length);
            // Non-looping, so isPlaying turns false when the clip ends and Update then picks the
            // next track.
            musics[musicIndex].audioSource.loop = false;
            musics[musicIndex].audioSource.Play();
            previousMusicIndex = musicIndex;
        } else {
            GetMusicByGenre(ConfigScript.GetBackgroundMusicGenre()).audioSource.loop = true;
            GetMusicByGenre(ConfigScript.GetBackgroundMusicGenre()).audioSource.Play();
        }
    }

    // Update is called once per frame
    private void Update() {
        if (ConfigScript.IsBackgroundMusicChanged()) {
            for (int i = 0; i < musics.Length; i++) {
                musics[i].audioSource.loop = false;
                musics[i].audioSource.Stop();
            }
            // Shuffle mode starts nothing here: the block below finds every source stopped on this
            // same frame and picks a track.
            if (ConfigScript.getMusicStatus()) {
                for (int i = 0; i < musics.Length; i++) {
                    musics[i].audioSource.loop = false;
                    musics[i].audioSource.Stop();
                }
                if (ConfigScript.IsBackgroundMusicDefault()) {
                    musics[0].audioSource.loop = true;
                    musics[0].audioSource.Play();
                } else if (ConfigScript.IsBackgroundMusicShuffle() == false) {
                    GetMusicByGenre(ConfigScript.GetBackgroundMusicGenre()).audioSource.loop = true;
                    GetMusicByGenre(ConfigScript.GetBackgroundMusicGenre()).audioSource.Play();
                }
            }
            // Cleared only after the switch, so one change request is handled exactly once.
            ConfigScript.SetBackgroundMusicChanged(false);
        }

        if (ConfigScript.IsBackgroundMusicShuffle() &&
            ConfigScript.getMusicStatus()) {
            isShuffleMusicPlaying = false;
            for (int i = 0; i < musics.Length; i++) {
                if (musics[i].audioSource.isPlaying) {
                    isShuffleMusicPlaying = true;
                }
            }
            if (isShuffleMusicPlaying == false) {
                for (int i = 0; i < musics.Length; i++) {
                    musics[i].audioSource.Stop();
                }
                int musicIndex = Random.Range(0, musics.Length);
                // Retries until the pick differs from the previous one; this ends only if musics
                // holds two or more entries.
                while (previousMusicIndex == musicIndex) {
                    musicIndex = Random.Range(0, musics.Length);
                }
                musics[musicIndex].audioSource.loop = false;
                musics[musicIndex].audioSource.Play();
                previousMusicIndex = musicIndex;
            }
        }
    }

    /// <summary>
    /// Searches from index 1, so entry 0 is never matched by genre and serves as the fallback when
    /// no genre matches.
    /// </summary>
    private Music GetMusicByGenre(string genre) {
        for (int i = 1; i < musics.Length; i++) {
            if (genre == musics[i].genre) {
                return musics[i];
            }
        }
        return musics[0];
    }
}
