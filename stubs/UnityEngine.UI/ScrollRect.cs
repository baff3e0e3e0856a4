// Stand-in for UnityEngine.UI's ScrollRect and Scrollbar (engine not available here): they keep
// their content, scrollbar and handle references; nothing scrolls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		RectTransform m_Content;
		bool m_Horizontal = true;
		bool m_Vertical = true;
		Scrollbar m_VerticalScrollbar;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class Scrollbar : Selectable
	{
		RectTransform m_HandleRect;

		public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; } }
	}
}
