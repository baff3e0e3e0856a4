// Stand-in for UnityEngine's Canvas, CanvasGroup and CanvasRenderer (engine not available here):
// nothing is drawn; they keep render mode, sorting order and the group's alpha and switches. As in
// Unity, a root overlay canvas drives its RectTransform to cover the screen (size Screen.width x
// Screen.height, centre at the screen's centre), so UI positions are screen pixels.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		int m_SortingOrder;

		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

		public bool isRootCanvas { get { return transform.parent == null; } }

		void OnEnable()
		{
			DriveRect();
		}

		void Update()
		{
			DriveRect();
		}

		void DriveRect()
		{
			if (m_RenderMode != RenderMode.ScreenSpaceOverlay || !isRootCanvas)
				return;
			RectTransform rt = GetComponent<RectTransform>();
			if (rt == null)
				return;
			Vector2 screen = new Vector2(Screen.width, Screen.height);
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.zero;
			rt.pivot = new Vector2(0.5f, 0.5f);
			rt.sizeDelta = screen;
			rt.localScale = Vector3.one;
			rt.position = new Vector3(screen.x / 2f, screen.y / 2f, 0f);
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		float m_Alpha = 1f;
		bool m_Interactable = true;
		bool m_BlocksRaycasts = true;

		// Kept between 0 and 1.
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
	}

	public sealed class CanvasRenderer : Component
	{
	}
}
