/*
 * Shows a pause panel and freezes time-scaled game time; Hide restores normal speed.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
	
	public void Start () {
		
	}

	public void  Show () {
		gameObject.SetActive (true);
		Time.timeScale=0;
	}
	
	public void  Hide () {
		gameObject.SetActive (false);
		Time.timeScale=1;
	}
}
