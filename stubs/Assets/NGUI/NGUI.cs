// Stand-in for NGUI: the widgets, the alpha tween and the helpers that the game's scripts use.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Sprite normalSprite2D;
	public Sprite pressedSprite2D;
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
	public float fillAmount = 1f;
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;

	bool mPlaying;

	public void ResetToBeginning()
	{
		tweenFactor = 0f;
		OnUpdate(tweenFactor);
	}

	public void PlayForward()
	{
		mPlaying = true;
	}

	protected void Update()
	{
		if (!mPlaying)
			return;

		if (duration > 0f)
			tweenFactor = Mathf.Clamp01(tweenFactor + Time.deltaTime / duration);
		else
			tweenFactor = 1f;

		OnUpdate(tweenFactor);

		if (tweenFactor >= 1f)
			mPlaying = false;
	}

	protected virtual void OnUpdate(float factor)
	{
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float value = 1f;

	protected override void OnUpdate(float factor)
	{
		// Only stores the alpha, whereas NGUI's TweenAlpha fades the widget.
		value = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = go.GetComponent<TweenAlpha>();
		if (comp == null)
			comp = go.AddComponent<TweenAlpha>();

		comp.from = comp.value;
		comp.to = alpha;
		comp.duration = duration;
		comp.ResetToBeginning();
		comp.PlayForward();
		return comp;
	}
}

public static class NGUITools
{
	public static int RandomRange(int min, int max)
	{
		if (min == max)
			return min;
		return Random.Range(min, max + 1);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		// Only the parent and position are set; NGUI's AddChild also resets rotation, scale and
		// layer.
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}
