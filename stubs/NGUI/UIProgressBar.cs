// Stand-in for the NGUI UI toolkit's UIProgressBar and UISlider (toolkit not available here): a
// value 0..1 with its foreground widget; a changed value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			ForceUpdate();
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>Brings the foreground to the value; nothing is drawn here.</summary>
	public void ForceUpdate()
	{
	}
}

public class UISlider : UIProgressBar
{
}
