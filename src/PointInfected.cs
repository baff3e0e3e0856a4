/*
 * Forwards clicks on this point object to whatever delegate is stored in the TapEvent field.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointInfected : MonoBehaviour, IPointerClickHandler {
	public CountryTap TapEvent;
	void Start () {
	
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (TapEvent != null) {
			TapEvent (eventData);
		}
	}
}
