/*
 * Raises TapEvent with a null country whenever the ocean object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OceanScript :  MonoBehaviour, IPointerClickHandler {
    public event CountryMapEvent TapEvent;
	public void OnPointerClick(PointerEventData eventData){
		if(TapEvent != null)
			TapEvent(null);
	}
}
