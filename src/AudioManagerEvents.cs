using System;
using UnityEngine;

public static class AudioManagerEvents
{
    public static Action<float> OnMusicVolumeChanged;
    public static Action<float> OnSFXVolumeChanged;

    /// <summary>
    /// With no subscriber, such as before the audio manager's Start has run, the change is dropped.
    /// </summary>
    public static void ChangeMusicVolume(float musicVol)
    {
        //Sound script on buttons calls this to change bggm volume in the audio manager
        if (OnMusicVolumeChanged != null)
            OnMusicVolumeChanged(musicVol);
    }

    public static void ChangeSFXVolume(float sfxVol)
    {
        //Sound script on buttons calls this to change sfx volume in the audio manager
        if (OnSFXVolumeChanged != null)
            OnSFXVolumeChanged(sfxVol);
    }
}
