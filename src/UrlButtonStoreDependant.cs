/*
 * On click, it opens AndroidURL with Application.OpenURL whatever the platform.
 */
using UnityEngine;

public class UrlButtonStoreDependant : MonoBehaviour {

	public string AndroidURL;
	public string IosURL;
	public string WP8URL;

	#region Events

	void OnClick()
	{
		Application.OpenURL(AndroidURL);
	}

	#endregion
}
