/*
 * Plays a short pulse each time this marker is enabled. The size starts at 35 × 30 and shrinks at
 * 30 units per second, divided by nowTimeScale, until the width reaches 25; it then grows back and
 * stops at 35 × 30.
 */
using UnityEngine;

public class infoCountryImg : MonoBehaviour {

	private RectTransform img;
	private Vector2 StartVector = new  Vector2(35,30);
	private Vector2 EndVector = new Vector2(25,20);

	void Awake () {
		img = GetComponent <RectTransform>();
		// The object starts inactive, so the pulse plays only when other code enables it.
		this.gameObject.SetActive(false);
	}
	void OnEnable(){
		StopAllCoroutines();
		StartCoroutine(Select ());
	}
	System.Collections.IEnumerator Select (){
		img.sizeDelta = StartVector;
		int min = -1;
		while (true) {
			float nowDelta = Time.deltaTime*30f / StaticData.nowTimeScale;
			img.sizeDelta = img.sizeDelta+min*new Vector2 (nowDelta, nowDelta);
			if (img.sizeDelta.x <= EndVector.x) {
				min = 1;
			} else if(img.sizeDelta.x >= StartVector.x){
				img.sizeDelta = StartVector;break;}
			yield return new WaitForFixedUpdate (); 
		}
	}
}
