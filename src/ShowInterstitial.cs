/*
 * Shows a Heyzap interstitial whenever this object is enabled, except the very first enable, which
 * only sets a PlayerPrefs flag.
 */
using UnityEngine;
using Heyzap;

public class ShowInterstitial : MonoBehaviour
{
    public bool IsMap;
    private void OnEnable()
    {
		if (PlayerPrefs.GetInt("FirstTimeAd", 0) == 0)
			PlayerPrefs.SetInt("FirstTimeAd", 1);
        else if (IsMap)
        {
            // Map objects use the "Map" tag when available, otherwise an untagged ad.
            if(HZInterstitialAd.IsAvailable("Map"))
            {
                Debug.Log("Showing Map Tag");
                HZInterstitialAd.ShowWithOptions(new HZShowOptions { Tag = "Map" });
            }
            else
            {
                HZInterstitialAd.Show(); 
            }
        }
        else
            HZInterstitialAd.Show();
    }
}
