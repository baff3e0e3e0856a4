// Stand-in for UnityEngine.UI's layout components (LayoutGroup, HorizontalOrVerticalLayoutGroup,
// VerticalLayoutGroup, HorizontalLayoutGroup, ContentSizeFitter, AspectRatioFitter; engine not
// available here): they keep their settings; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		bool m_ChildForceExpandHeight = true;

		public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; } }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode
		{
			Unconstrained = 0,
			MinSize = 1,
			PreferredSize = 2
		}

		FitMode m_VerticalFit = FitMode.Unconstrained;

		public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode
		{
			None = 0,
			WidthControlsHeight = 1,
			HeightControlsWidth = 2,
			FitInParent = 3,
			EnvelopeParent = 4
		}

		AspectMode m_AspectMode = AspectMode.None;
		float m_AspectRatio = 1f;

		/// <summary>
		/// Only the mode is stored here. In Unity, an aspect mode other than None makes the fitter
		/// resize its RectTransform to aspectRatio.
		/// </summary>
		public AspectMode aspectMode { get { return m_AspectMode; } set { m_AspectMode = value; } }
		public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; } }
	}
}
