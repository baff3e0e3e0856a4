/*
 * Describes one sea route from the country two levels up to the Finish country. It keeps the
 * attached iTweenPath named "Start-Finish" from the two countries' GameObject names, which is the
 * name SpawnShips uses to look the path up.
 */
using UnityEngine;

public class WayShip : MonoBehaviour {
	public CountryMap Finish;
	[HideInInspector]
	public iTweenPath path;
	void Awake(){
		path = GetComponent<iTweenPath>();
	}
    public ShipPort GetFinishPort(){
        return Finish.GetShipPort;
    }
	void OnValidate(){
		ChangePathName ();
	}
	[ContextMenu("ChangePathName")]
	public void ChangePathName(){
		if (Finish != null) {
			path = GetComponent<iTweenPath> ();
			CountryMap start = transform.parent.parent.GetComponent<CountryMap> ();
			path.pathName = string.Format ("{0}-{1}", start.gameObject.name, Finish.gameObject.name);
		}
	}
}
