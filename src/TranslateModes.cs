/*
 * Sets a child Text to the localized string for the trimmed Key, falling back to NameValue when
 * the key is blank or translates to empty. DescKey and DescValue are read by the main menu
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateModes : MonoBehaviour {

	private Text textItem;
	public string Key = string.Empty;
	public string NameValue = string.Empty;
	public string DescKey = string.Empty;
	public string DescValue = string.Empty;

	// Use this for initialization
	void Start () {
		textItem = GetComponentInChildren<Text>();
		Key = Key.Trim();

		if(textItem != null && Key.Length > 0)
		{
			string buf = Localizator.GetString(Key);
			textItem.text = buf.Length > 0 ? buf : NameValue;
		}
		else if(textItem != null)
		{
			textItem.text = NameValue;
		}
	}
	
}
