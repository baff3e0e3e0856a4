// Stand-in for UnityEngine.EventSystems' event data (BaseEventData, PointerEventData,
// RaycastResult; engine not available here): a pointer's screen position and what a raycast hit.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		public bool used { get; private set; }

		public void Use()
		{
			used = true;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		// Screen pixels, origin at the lower left.
		public Vector2 position { get; set; }

		// The camera of the pressed UI: none for an overlay canvas, the only kind here.
		public Camera pressEventCamera { get { return null; } }
	}

	public struct RaycastResult
	{
		GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }

		public Vector2 screenPosition;
		public int sortingOrder;
		public int depth;

		public override string ToString()
		{
			return "Name: " + (m_GameObject != null ? m_GameObject.name : "") + "\nsortingOrder: " + sortingOrder + "\ndepth: " + depth;
		}
	}
}
