using UnityEngine;

namespace AudioManagerInternal
{
    /// <summary>
    /// On/off button for an audio setting saved as 0/1 under PreferenceKey.
    /// Subclasses set the key and apply the value in ValueChanged.
    /// </summary>
    public class ToogleEffect : MonoBehaviour
    {
        public string PreferenceKey;

        public virtual void ValueChanged()
        {
        }

        // Sent by NGUI when the button is clicked.
        void OnClick()
        {
            int value = PlayerPrefs.GetInt(PreferenceKey, 1);
            PlayerPrefs.SetInt(PreferenceKey, value == 1 ? 0 : 1);
            PlayerPrefs.Save();
            ValueChanged();
        }
    }
}
