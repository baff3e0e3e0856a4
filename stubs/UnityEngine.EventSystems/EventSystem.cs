// Stand-in for UnityEngine.EventSystems.EventSystem (engine not available here): `current` is the
// last enabled event system; RaycastAll finds the UI elements under a screen point: active
// objects with a RectTransform and an enabled Graphic that is a raycast target, whose screen rect
// (position plus rect) holds the point, the topmost (highest canvas sortingOrder, then drawn
// last) first.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static List<EventSystem> s_Enabled = new List<EventSystem>();

		public static EventSystem current
		{
			get
			{
				for (int i = s_Enabled.Count - 1; i >= 0; i--)
				{
					EventSystem es = s_Enabled[i];
					if (es == null)
					{
						s_Enabled.RemoveAt(i);
						continue;
					}
					if (es.IsActive() && StandInScene.IsInScene(es.gameObject))
						return es;
				}
				return null;
			}
			set
			{
				if (value == null)
					return;
				s_Enabled.Remove(value);
				s_Enabled.Add(value);
			}
		}

		void OnEnable()
		{
			s_Enabled.Remove(this);
			s_Enabled.Add(this);
		}

		void OnDisable()
		{
			s_Enabled.Remove(this);
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			Vector2 point = eventData.position;
			List<GameObject> all = StandInScene.AllObjects();
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if (!go.activeInHierarchy)
					continue;
				RectTransform rt = go.GetComponent<RectTransform>();
				if (rt == null)
					continue;
				Graphic g = go.GetComponent<Graphic>();
				if (g == null || !g.enabled || !g.raycastTarget)
					continue;
				if (!BlocksRaycasts(go.transform))
					continue;
				if (!RectTransformUtility.WorldRect(rt).Contains(point))
					continue;
				RaycastResult r = new RaycastResult();
				r.gameObject = go;
				r.screenPosition = point;
				r.depth = i;
				r.sortingOrder = SortingOrder(go.transform);
				raycastResults.Add(r);
			}
			raycastResults.Sort(delegate (RaycastResult a, RaycastResult b)
			{
				if (a.sortingOrder != b.sortingOrder)
					return b.sortingOrder.CompareTo(a.sortingOrder);
				return b.depth.CompareTo(a.depth);
			});
		}

		// False when a CanvasGroup above it stops raycasts.
		static bool BlocksRaycasts(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				CanvasGroup cg = t.GetComponent<CanvasGroup>();
				if (cg != null && cg.enabled && !cg.blocksRaycasts)
					return false;
			}
			return true;
		}

		// The sortingOrder of the nearest Canvas above it (0 without one).
		static int SortingOrder(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Canvas c = t.GetComponent<Canvas>();
				if (c != null)
					return c.sortingOrder;
			}
			return 0;
		}
	}
}
