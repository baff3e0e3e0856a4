// Stand-in for the NGUI UI toolkit's UIWidget (toolkit not available here): a UI element's
// colour and aspect-ratio setting, kept as data.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	public Color color = Color.white;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
}
