// Stand-in for the NGUI UI toolkit's UIRoot (toolkit not available here): the top of an NGUI
// layout; the live roots are kept in the static list (destroyed ones are dropped when it is read).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	static List<UIRoot> mList = new List<UIRoot>();

	public static List<UIRoot> list
	{
		get
		{
			mList.RemoveAll(r => r == null);
			return mList;
		}
	}

	public int manualHeight = 720;

	void OnEnable()
	{
		mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}
}
