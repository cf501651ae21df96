/*
 * Plays background music and sound effects and keeps their on/off flags and volumes in local
 * storage. Init must run first: it reads the stored flags and volumes (defaults: on, 100), applies
 * them to the AudioMixer and builds name-to-clip lookups from the clips assigned in the inspector.
 * The MusicOn, SoundOn, MusicVolume and SoundVolume setters each save the new value and re-apply
 * the mixer level. A switched-off channel is sent level 0 while its saved volume is kept, so
 * switching it back on restores the old level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioSystem : MonoBehaviour
{
    public AudioMixer audioMixer;
    public AudioSource musicAudioSource;
    public AudioSource soundAudioSource;

    /// <summary>
    /// Assigned in the inspector; CreateClipTable indexes these arrays by each clip's name.
    /// </summary>
    [SerializeField]
    private AudioClip[] musicClip;
    [SerializeField]
    private AudioClip[] soundClip;

    /// <summary>
    /// Keyed by AudioClip.name, so two clips with the same name in one array make CreateClipTable
    /// throw.
    /// </summary>
    private Dictionary<string, AudioClip> musicTable = new Dictionary<string, AudioClip>();
    private Dictionary<string, AudioClip> soundTable = new Dictionary<string, AudioClip>();

    private LocalStorageSystem localStorageSystem;

    private const string MusicPath = "Sounds/Music/";
    private const string SoundPath = "Sounds/Sound/";

    private bool musicOn, soundOn;
    private int musicVolume, soundVolume;

    /// <summary>
    /// Each string is both the storage key for the volume and the exposed mixer parameter name
    /// passed to SetVolume.
    /// </summary>
    private const string MusicVolumeStr = "MusicVolume";
    private const string SoundVolumeStr = "SoundVolume";

    /// <summary>
    /// Storage keys for the on/off flags, saved as 1 or 0.
    /// </summary>
    private const string MUSIC_KEY = "Music";
    private const string SOUND_KEY = "Sound";

    public void Init(LocalStorageSystem localStorageSystem)
    {
        // Must be set before the volume properties are assigned below, because their setters write
        // through it.
        this.localStorageSystem = localStorageSystem;

        musicOn = localStorageSystem.GetInt(MUSIC_KEY, 1) == 1;
        // Goes through the property while the field is still 0, so any stored value other than 0
        // is saved and applied. The explicit SetVolume on the next line also covers a stored 0,
        // which the setter skips as unchanged.
        MusicVolume = localStorageSystem.GetInt(MusicVolumeStr, 100);
        SetVolume(MusicVolumeStr, musicOn ? musicVolume : 0);

        soundOn = localStorageSystem.GetInt(SOUND_KEY, 1) == 1;
        SoundVolume = localStorageSystem.GetInt(SoundVolumeStr, 100);
        SetVolume(SoundVolumeStr, soundOn ? soundVolume : 0);

        CreateClipTable();
    }

    public bool MusicOn
    {
        get
        {
            return musicOn;
        }
        set
        {
            musicOn = value;
            localStorageSystem.SetInt(MUSIC_KEY, value == true ? 1 : 0);
            // Muting sends 0, which SetVolume maps to -50 dB; musicVolume itself is left as it
            // was.
            SetVolume(MusicVolumeStr, musicOn ? musicVolume : 0);
        }
    }

    public bool SoundOn
    {
        get
        {
            return soundOn;
        }
        set
        {
            soundOn = value;
            localStorageSystem.SetInt(SOUND_KEY, value == true ? 1 : 0);
            SetVolume(SoundVolumeStr, soundOn ? soundVolume : 0);
        }
    }

    public int MusicVolume
    {
        get
        {
            return musicVolume;
        }
        set
        {
            // An unchanged value skips both the storage write and the mixer update.
            if (musicVolume != value)
            {
                musicVolume = value;
                localStorageSystem.SetInt(MusicVolumeStr, value);
                SetVolume(MusicVolumeStr, musicOn ? musicVolume : 0);
            }
        }
    }

    public int SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            if (soundVolume != value)
            {
                soundVolume = value;
                localStorageSystem.SetInt(SoundVolumeStr, value);
                SetVolume(SoundVolumeStr, soundOn ? soundVolume : 0);
            }
        }
    }

    /// <summary>
    /// Clearing first lets the tables be rebuilt without duplicate-key failures from earlier
    /// entries.
    /// </summary>
    private void CreateClipTable()
    {

        musicTable.Clear();
        soundTable.Clear();


        int len = musicClip.Length;
        for (int i=0;i<len;i++)
        {
            // Dictionary.Add throws on a repeated clip name, and a null array slot fails on .name.
            musicTable.Add(musicClip[i].name, musicClip[i]);
        }

        len = soundClip.Length;
        for (int i = 0; i < len; i++)
        {
            soundTable.Add(soundClip[i].name, soundClip[i]);
        }
    }

    /// <summary>
    /// Reads only the sound table; an unknown id throws KeyNotFoundException.
    /// </summary>
    public AudioClip GetClipById(string soundId)
    {
        return soundTable[soundId];
    }

    /// <summary>
    /// Maps the level linearly to decibels: 100 gives 0 dB, 50 gives -25 dB and 0 gives -50 dB.
    /// name must match a parameter exposed on audioMixer.
    /// </summary>
    private void SetVolume(string name, int value)
    {
        float logVolume = value * 0.5f - 50f;
        audioMixer.SetFloat(name, logVolume);
    }


    public void PlayMusic(string name, bool isLoop = true)
    {
		// An unknown name throws here; the check below handles a name that is present with a null
		// clip.
		AudioClip audioClip = musicTable[name];


        if (audioClip == null)
        {
            return;
        }
        // Stops the current track before its clip is replaced.
        if (musicAudioSource.isPlaying)
        {
            musicAudioSource.Stop();
        }
        musicAudioSource.clip = audioClip;
        musicAudioSource.loop = isLoop;
        musicAudioSource.Play();

    }

    public void StopMusic()
    {
        musicAudioSource.Stop();
    }

    public void PlaySound(string name)
    {
        AudioClip audioClip = soundTable[name];

        if (audioClip == null)
        {
            return;
        }
        // PlayOneShot lets several effects overlap on one source without changing its clip.
        soundAudioSource.PlayOneShot(audioClip);

    }


    protected void PlayClipOnAudioSource(AudioSource source, AudioClip clip, bool isLoop)
    {
    }

    /// <summary>
    /// TouchSystem calls this for every registered button and toggle, so soundClip must contain a
    /// clip named "click".
    /// </summary>
    public void PlayClickSound()
    {
        PlaySound("click");
    }
}
