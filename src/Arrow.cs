/*
 * Wraps a UI arrow and its target, switching the arrow Image's sprite between an off-screen sprite
 * and an on-screen one that SetTargetColor can replace.
 */
using UnityEngine;
using UnityEngine.UI;

public class Arrow {
	public GameObject sprite;
	public GameObject tar;

	public Image _img;

	private Sprite OnScreen;
	private Sprite OffScreen;

	private Sprite _color;

	public Arrow(GameObject sprite, GameObject tar, Sprite onscreen, Sprite offscreen){
		this.sprite = sprite;
		this.tar = tar;

		OnScreen = onscreen;
		OffScreen = offscreen;

		_img = this.sprite.GetComponent<Image>();
	}

	public void SetOnScreen()
	{
		// The on-screen default is stored only when no target sprite has been given yet.
		if(_color == null)
        {
			_color = OnScreen;
        }

		_img.sprite = _color;
	}

	public void SetOffScreen()
	{
		_img.sprite = OffScreen;
	}

    internal void SetTargetColor(Sprite c)
    {
		_color = c;
    }
}
