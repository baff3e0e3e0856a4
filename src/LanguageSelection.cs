/*
 * Fills the attached popup list with Localization's known languages, selects the current one on
 * Awake, and from Start on writes each pick back to Localization.language.
 */
using UnityEngine;

/// <summary>
/// Language selection popup list, should be added to the same object as UIPopupList.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;
	
	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		Refresh();
	}

	static EventDelegate.Callback js;

	void Start ()
	{
		EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; });
	}

	/// <summary>
	/// Refresh the list of available languages and their translations.
	/// </summary>

	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			// Clearing first keeps repeated Refresh calls from duplicating entries.
			mList.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}
	}
}
