using UnityEngine;
using Midelio;

public class AudioManagerController : Singleton<AudioManagerController>
{
    public UnityEngine.Audio.AudioMixer MasterMixer;

    // Use this for initialization
    void Start()
    {
        //Ensure that the audio manager singleton persists
        DontDestroyOnLoad(transform.gameObject);

        //Mute or unmute bggm according to the saved preference
        if (PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1) == 1)
        {
            MasterMixer.SetFloat("MusicVol", 0.0f);
        }
        else
        {
            // -80 dB is the mixer's floor, so a saved 0 mutes music; 0 dB plays it at full level.
            MasterMixer.SetFloat("MusicVol", -80.0f);
        }

        //Mute or unmute sfx according to the saved preference
        if (PlayerPrefs.GetInt(Preferences.PREF_SOUND_ON, 1) == 1)
        {
            MasterMixer.SetFloat("SFXVol", 0.0f);
        }
        else
        {
            MasterMixer.SetFloat("SFXVol", -80.0f);
        }

        //Func event handlers
        AudioManagerEvents.OnMusicVolumeChanged += MusicVolumeChanged;
        AudioManagerEvents.OnSFXVolumeChanged += SFXVolumeChanged;
    }

    /// <summary>
    /// The value goes to the exposed mixer parameter unchanged, so callers use the same scale as
    /// Start's 0 and -80.
    /// </summary>
    private void SFXVolumeChanged(float vol)
    {
        MasterMixer.SetFloat("SFXVol", vol);
    }

    private void MusicVolumeChanged(float vol)
    {
        MasterMixer.SetFloat("MusicVol", vol);
    }
}
