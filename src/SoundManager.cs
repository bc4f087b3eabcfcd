/*
 * Plays music, UI clicks and player sounds through separate audio sources. Playback is gated on
 * the PlayerPrefs strings IsSoundOn and IsMusicOn being Yes. Awake stores this instance in the
 * static field for other code to reach. Update reads both prefs again every frame, sets the source
 * volumes and toggles the settings screen's off indicators through UIManager, so it needs
 * UIManager._instance and its settingsScreen to exist.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager _instance;
    public AudioSource mainMusicSource, UIClickSource, playerAudioSource,playerWalkAudioSource;
    public AudioClip mainStartClip, UINormalClickClip,dieDound,walkSound,jumpSound;
    public float maxBgMusicVolume;
    void Awake()
    {
        _instance = this;
    }

    
    void Start()
    {
        // The walk sound starts playing at once but silent. The walk methods only change its
        // volume, so walking is heard by raising the volume rather than by restarting the clip.
        playerWalkAudioSource.clip = walkSound;
        playerWalkAudioSource.volume = 0f;
        playerWalkAudioSource.Play();
    }

    public void PlayStartUIClickClip()
    {
        if (PlayerPrefs.GetString("IsSoundOn") == "Yes")
        {
            UIClickSource.clip = mainStartClip;
            UIClickSource.Play();
        }
    }

    public void PlayNormalUIClickClip()
    {
        if (PlayerPrefs.GetString("IsSoundOn") == "Yes")
        {
            UIClickSource.clip = UINormalClickClip;
            UIClickSource.Play();
        }
    }
    public void PlayCharacterActionClip(AudioClip clip)
    {
        if (PlayerPrefs.GetString("IsSoundOn") == "Yes")
        {
            playerAudioSource.clip = clip;
            playerAudioSource.Play();
        }
        
    }
    public void PlayCharacterWalkClip()
    {
        if (PlayerPrefs.GetString("IsSoundOn") == "Yes")
        {
            playerWalkAudioSource.volume = 1;
        }
        
    }
    public void StopCharacterWalkClip()
    {
        // Unlike the play methods, this does not check IsSoundOn.
        playerWalkAudioSource.volume = 0;
    }
    public void StartPlayingMainMusic()
    {
        if (PlayerPrefs.GetString("IsMusicOn") == "Yes")
        {
            mainMusicSource.Play();
        }
        
    }
    public void StopPlayingMainMusic()
    {
        // Stop only runs while music is on. With music off, the source keeps playing at the volume
        // of 0 that Update sets.
        if (PlayerPrefs.GetString("IsMusicOn") == "Yes")
        {
            mainMusicSource.Stop();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so a changed pref takes effect on the next frame. Any value other
        // than Yes counts as off.
        if (PlayerPrefs.GetString("IsMusicOn") == "Yes")
        {
            mainMusicSource.volume = maxBgMusicVolume;
            UIManager._instance.settingsScreen.musicOffGameobject.SetActive(false);
        }
        else
        {
            mainMusicSource.volume = 0f;
            UIManager._instance.settingsScreen.musicOffGameobject.SetActive(true);
        }

        if (PlayerPrefs.GetString("IsSoundOn") == "Yes")
        {
            playerAudioSource.volume = 1;
            UIClickSource.volume = 1;
            UIManager._instance.settingsScreen.soundOffGameobject.SetActive(false);
        }
        else
        {
            playerAudioSource.volume = 0;
            UIClickSource.volume = 0f;
            UIManager._instance.settingsScreen.soundOffGameobject.SetActive(true);
        }
    }
}
