/*
 * On an NGUI click, sets the target's active state to the configured value; a null target makes
 * the click do nothing.
 */
using UnityEngine;

/// <summary>
/// This script allows you to activate or deactivate an object when the button is clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;	// GameObject to activate or deactivate
	public bool state = true;	// Whether to activate or deactivate the target object

	void OnClick ()
	{
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
