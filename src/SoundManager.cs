/*
 * Plays the background music and keeps the mute setting. Mute writes through to the AudioSource,
 * updates UIManager's sound button and saves the value under the "Mute" key. playBGM swaps between
 * the title and game clips and starts the "AudioSourceVolumeUp" animator state.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager> {
    
    public enum BGM {
        Title,
        Game,
    }

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private AudioClip titleBGM;
    [SerializeField]
    private AudioClip gameBGM;

    public void Awake() {
        // Going through the setter also refreshes the UI button and saves again, so UIManager's
        // instance must be reachable during this Awake.
        Mute = PlayerPrefs.GetInt("Mute", 0) == 1;
    }

    public bool Mute {
        get {
            return audioSource.mute;
        }
        set {
            audioSource.mute = value;
            Singleton<UIManager>.Instance.updateSoundButtonImage(audioSource.mute);
            // Saved as 1 or 0, matching the == 1 test in Awake.
            PlayerPrefs.SetInt("Mute", audioSource.mute ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public void playBGM(BGM bgm) {
        playVolumeUpAnimation();

        switch (bgm) {
            case BGM.Title:
                audioSource.clip = titleBGM;
                break;
            case BGM.Game:
                audioSource.clip = gameBGM;
                break;
        }

        // Play is called only when the source is not already playing.
        if (!audioSource.isPlaying) {
            audioSource.Play();
        }
    }

    public void playVolumeUpAnimation() {
        animator.Play("AudioSourceVolumeUp");
    }

    public void playVolumeDownAnimation() {
        animator.Play("AudioSourceVolumeDown");
    }
}
