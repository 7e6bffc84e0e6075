/*
 * Applies the stored music preference on start and on each toggle change: music volume 0 when on,
 * -80 when off. A missing preference reads as on.
 */
using UnityEngine;
using AudioManagerInternal;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AMToogleMusic : ToogleEffect
{

    private void Start()
    {
        ValueChanged();
    }

    private void Awake()
    {
        // Awake runs before Start, so the key is set before the first ValueChanged.
        PreferenceKey = Preferences.PREF_MUSIC_ON;
    }

    public override void ValueChanged()
    {
        base.ValueChanged();
        if (PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1) == 1)
        {
            AudioManagerEvents.ChangeMusicVolume(0f);
        }
        else
        {
            AudioManagerEvents.ChangeMusicVolume(-80f);
        }
    }
}
