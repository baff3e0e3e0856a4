// Stand-in for the NGUI UI toolkit's NGUITools helpers (toolkit not available here).
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}
