using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counter of the mail box: Count is the number of messages, the text shows how many are unread.
/// </summary>
public class CountMessageText : MonoBehaviour {

	public int Count;
	public Text CountText;
	int unread;

	public void NewMessage(){
		Count++;
		unread++;
		Refresh();
	}

	public void MessageReaded(){
		if (unread > 0)
			unread--;
		Refresh();
	}

	void Refresh(){
		if (CountText == null) CountText = GetComponent<Text>();
		CountText.text = unread > 0 ? unread.ToString() : string.Empty;
	}
}
