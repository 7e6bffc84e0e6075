/*
 * Creates and shows an ad banner on enable unless a purchase flag is stored, and destroys that
 * banner on disable.
 */
using UnityEngine;

public class ShowBannerInScene : MonoBehaviour 
{
	public TextAnchor AnchorPos;
	public GADBannerSize Size;
	
	private int bannerId;
	
	void OnEnable()
	{
		bool bought = PlayerPrefs.GetInt("BoughtSomething", 0) == 1;
		if (!bought) {
			bannerId = UM_AdManager.CreateAdBanner(AnchorPos, Size);
			UM_AdManager.ShowBanner(bannerId);
		}
	}
	
	void OnDisable()
	{
		UM_AdManager.DestroyBanner(bannerId);
	}
}
