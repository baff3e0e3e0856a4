// Stand-in for the NGUI UI toolkit's tweens (toolkit not available here): UITweener, TweenScale
// and TweenAlpha. PlayForward runs the tween from its start over `duration` seconds of real time
// (unscaled, so it plays while the game's time is stopped); ResetToBeginning puts it at the start.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;
	bool mPlaying;

	public void ResetToBeginning()
	{
		mFactor = 0f;
		OnUpdate(0f);
	}

	public void PlayForward()
	{
		enabled = true;
		mPlaying = true;
		OnUpdate(mFactor);
	}

	void Update()
	{
		if (!mPlaying) return;
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.unscaledDeltaTime / duration) : 1f;
		OnUpdate(mFactor);
		if (mFactor >= 1f) mPlaying = false;
	}

	/// <summary>Applies the tween at factor 0..1.</summary>
	protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		Color c = widget.color;
		c.a = Mathf.Lerp(from, to, factor);
		widget.color = c;
	}
}
