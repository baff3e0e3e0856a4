// Stand-in for the NGUI UI toolkit's UIPopupList (toolkit not available here): a list of items
// with a selected value; setting a new value runs onChange with UIPopupList.current = this.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelected;

	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			UIPopupList old = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = old; }
		}
	}

	public void Clear()
	{
		items.Clear();
	}
}
