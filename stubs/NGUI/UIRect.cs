// Stand-in for the NGUI UI toolkit's UIRect (toolkit not available here): the base of NGUI's
// laid-out elements, holding its top/bottom anchors (nothing is laid out or drawn).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	/// <summary>The nearest UIRect on an ancestor object, or null.</summary>
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null) return rect;
				t = t.parent;
			}
			return null;
		}
	}

	public void ResetAndUpdateAnchors()
	{
	}

	// Non-virtual, reachable as base.Start()/base.Update() from subclasses (LocalizedUILabel).
	protected void Start()
	{
	}

	public void Update()
	{
	}
}
