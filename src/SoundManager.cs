/*
 * A single persistent audio controller with one source for music and one for sound effects. Awake
 * keeps the first instance as the shared static reference and destroys any later one. Start turns
 * both volumes on and starts the menu music. Callers choose tracks and effects by numeric ID and
 * can toggle music or effects between full volume and silence. The level fail and level complete
 * effects mute the music, and it stays muted until PlayMusic runs again.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; Instance returns this same reference, so it is null until the first
    /// SoundManager wakes.
    /// </summary>
    public static SoundManager soundManager;

    public AudioClip mainMenuMusic, gamePlayMusic;

    public AudioClip buttonSound, levelCompleteSound, levelFailSound, doorOpenSound, doorCloseSound; 
    public AudioSource musicAudioSource, soundAudioSource;


    /// <summary>
    /// Each volume is either 0 or 1, because the toggles only ever assign those two values.
    /// </summary>
    float musicVol, soundVol;
    bool isMusicON, isSoundON;


    SoundManager() { }


    public static SoundManager Instance {
        get {
            return soundManager;
        }
    }

    /// <summary>
    /// A second SoundManager, for example one loaded with a later scene, finds the field already
    /// set and destroys its own GameObject, so the first one stays the shared instance.
    /// </summary>
    void Awake() {
        if (soundManager == null) {
            soundManager = this;
        } else if (soundManager != this) {
            
            Destroy(gameObject);
        }

        // Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () {

        // Both channels start at full volume and on, whatever was set before.
        musicVol = 1.0f;
        soundVol = 1.0f;
        isMusicON = isSoundON = true;

        PlayMusic(0);

	}


    /// <summary>
    /// ID 0 selects menu music and 1 selects gameplay music, and both clear any mute set by
    /// PlaySound. For any other ID the clip, mute and volume stay as they were, yet Play still
    /// runs.
    /// </summary>
    public void PlayMusic(int musicID) {

        switch(musicID) {

            case 0:
                musicAudioSource.clip = mainMenuMusic;
                musicAudioSource.mute = false;
                musicAudioSource.volume = musicVol;
            	break;

            case 1:
                musicAudioSource.clip = gamePlayMusic;
                musicAudioSource.mute = false;
                musicAudioSource.volume = musicVol;
            	break;

        }

        // Play restarts the selected clip from the beginning, even when that track was already
        // playing.
        musicAudioSource.Play();

    }


    // soundID: Button = 0, levelFail = 1, levelComplete = 2, doorOpen = 3, doorClose = 4;
    public void PlaySound(int soundID) {

        // IDs follow the list above. Every effect plays at pitch 1 and the current effect volume,
        // so after ToggleSoundVolum sets it to 0 the effects are silent.
        switch(soundID) {

            case 0:
                StartCoroutine(PlaySoundWithDelay(buttonSound, 0.0f , 1.0f, soundVol));
            	break;

            case 1:
                // Muting silences the music without stopping it; a later PlayMusic call clears the
                // mute.
                musicAudioSource.mute = true;
                StartCoroutine(PlaySoundWithDelay(levelFailSound, 0.0f , 1.0f, soundVol));
            	break;

            case 2:
                musicAudioSource.mute = true;
                StartCoroutine(PlaySoundWithDelay(levelCompleteSound, 0.0f , 1.0f, soundVol));
            	break;

            case 3:
                StartCoroutine(PlaySoundWithDelay(doorOpenSound, 0.0f , 1.0f, soundVol));
            	break;
                
                
            case 4:
                StartCoroutine(PlaySoundWithDelay(doorCloseSound, 0.0f , 1.0f, soundVol));
            	break;


        }

    }


    /// <summary>
    /// All effects share soundAudioSource, so a new effect replaces the clip of one still playing
    /// instead of overlapping it.
    /// </summary>
    IEnumerator PlaySoundWithDelay(AudioClip pAudioClip, float delay, float pitch, float vol) {

        yield return new WaitForSeconds(delay);

        soundAudioSource.clip = pAudioClip;
        soundAudioSource.pitch = pitch;
        soundAudioSource.volume = vol;
        soundAudioSource.Play();

    }

    /// <summary>
    /// Flips the music between silent and full. For example, at volume 1 it sets 0 and returns 0;
    /// at 0 it sets 1 and returns 1.
    /// </summary>
    public int ToggleMusicVolum() {

        if(musicVol > 0.0f) {
            musicVol = 0.0F;
            isMusicON = false;
        } else {
            musicVol = 1.0f;
            isMusicON = true;
        }

        musicAudioSource.volume = musicVol;

        // The cast turns the 0 or 1 volume into the returned on/off flag.
        return (int)musicVol;
    }


    /// <summary>
    /// Works the same way as the music toggle, for the effects source.
    /// </summary>
    public int ToggleSoundVolum() {

        if(soundVol > 0.0f) {
            soundVol = 0.0f;
            isSoundON = false;
        } else {
            soundVol = 1.0f;
            isSoundON = true;
        }

        soundAudioSource.volume = soundVol;

        return (int)soundVol;
    }

    public bool isSoundOnOff() {
        return isSoundON;
    }

    public bool isMusicOnOff() {
        return isMusicON;
    }


}
