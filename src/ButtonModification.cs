using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// One level button of a Modification; index is the level (set by Modification.Refresh).
/// </summary>
public class ButtonModification : MonoBehaviour {

	public int index;
	public event Action<ButtonModification> OnClickButton;

	void Awake(){
		Button button = GetComponent<Button>();
		if (button != null)
			button.onClick.AddListener(Click);
	}

	public void Click(){
		if (OnClickButton != null)
			OnClickButton(this);
	}
}
