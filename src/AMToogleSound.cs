/*
 * Applies the stored sound preference on start and each toggle change: effects volume 0 when on,
 * -80 when off.
 */
using UnityEngine;
using AudioManagerInternal;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AMToogleSound : ToogleEffect
{
    private void Awake()
    {
        PreferenceKey = Preferences.PREF_SOUND_ON;
    }

    private void Start()
    {
        ValueChanged();
    }

    public override void ValueChanged()
    {
        // An unset preference reads as 1, meaning on.
        if (PlayerPrefs.GetInt(Preferences.PREF_SOUND_ON, 1) == 1)
        {
            AudioManagerEvents.ChangeSFXVolume(0f);
        }
        else
        {
            AudioManagerEvents.ChangeSFXVolume(-80f);
        }
    }
}
