// Stand-in helper (not a Unity type; the engine is not available here): walks the live scene
// (Engine.Roots and their children, in hierarchy order) for Camera.main and EventSystem.RaycastAll.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class StandInScene
	{
		// Every live scene object, parents before children, siblings in order (the draw order of a UI).
		public static List<GameObject> AllObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in Engine.Roots)
				if (root != null)
					Add(root.transform, list);
			return list;
		}

		static void Add(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++)
			{
				Transform c = t.GetChild(i);
				if (c != null)
					Add(c, list);
			}
		}

		public static bool IsInScene(GameObject go)
		{
			if (go == null)
				return false;
			Transform t = go.transform;
			while (t.parent != null)
				t = t.parent;
			foreach (GameObject root in Engine.Roots)
				if (root == t.gameObject)
					return true;
			return false;
		}
	}
}
