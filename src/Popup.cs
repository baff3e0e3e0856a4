/*
 * Shows a tappable bubble on the map. ShowPopup stores its type, cost and country, sets the sprite
 * and starts a grow animation. After that, a popup that is not VPINPLAY waits five seconds and
 * shrinks away. A tap, by pointer or from code, raises TapEvent, hides the image, plays the
 * particle burst and raises HidenPopupEvent shortly after. Init must run first, because the other
 * methods use the cached Image and RectTransform.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Scripting;

public class Popup : MonoBehaviour, IPointerDownHandler {
	public bool forVirus;
	public ParticleSystem part;
	private Image img;
	private RectTransform rect;
	public PopupType myType;
	public int IHaveCost;
	public event PopupEvent TapEvent;
	public event PopupEvent HidenPopupEvent;
	public CountryMap country;
	private bool pause;
	
	public void Init () {
		rect = GetComponent<RectTransform>();
		img = GetComponent<Image>();
	}

	public void ShowPopup(bool forVirus, PopupType type, int cost, CountryMap country){
		this.country = country;
		this.forVirus = forVirus;
		myType = type;

		IHaveCost = cost;

		img.sprite = StaticData.Sprites [type.ToString ()];
		SetColorParticle();
		part.gameObject.SetActive(false);
		gameObject.SetActive (true);
		StartCoroutine(CShowing());
	}
	public void TimeScaleChangedHandler(bool value){
		pause = value;
	}
	IEnumerator CShowing(){
		Color color = img.color;
		color.a = 1;
		img.color = color;
		float size = 0;
		rect.sizeDelta = new Vector2 (size, size);
		while (true) {
			// Growth speed is divided by the game time scale. Once size passes 33 it snaps to 35 ×
			// 41.3406, which keeps the 1.18116 height ratio.
			size = Mathf.Lerp (size, 35f, Time.deltaTime*15 / StaticData.nowTimeScale);
			rect.sizeDelta = new Vector2 (size, size*1.18116f);
			if (size > 33f) {
				rect.sizeDelta = new Vector2 (35f, 41.3406f);
				if (myType != PopupType.VPINPLAY) {
		    		StartCoroutine (CWait(true));
				}
				break;
			}
			yield return new WaitForFixedUpdate ();
		}

	}

	public void TapToPopup(){
		Tap (false);
	}
	public void OnPointerDown (PointerEventData eventData)
	{
		Tap (false);
	}
	public void Tap(bool isAutoClicker){
		if (isAutoClicker) {
			// Auto-clicker taps lose one cost point, kept within 1–2: a cost of 3 becomes 2, and a
			// cost of 1 stays 1.
			IHaveCost = Mathf.Clamp(IHaveCost-1, 1, 2);
		}
		if (TapEvent != null) {
			TapEvent (this);
		}
		Color color = img.color;
		color.a = 0;
		img.color = color;
		StopAllCoroutines();
		part.playbackSpeed = 1f / StaticData.nowTimeScale;
		part.gameObject.SetActive(true);
		StartCoroutine(CWait(false));
	}
	void SetColorParticle(){
		// These ranges rely on the declaration order of PopupType.
		if (myType >= PopupType.APIN1 && myType <= PopupType.APIN3) {
			part.startColor = Color.green;
		} else if (myType >= PopupType.VPIN1 && myType <= PopupType.VPIN3) {
			part.startColor = Color.green;
		} else {
			// Other types get yellow with green lowered to 0.55; every colour then gets alpha 0.6.
			Color yellow = Color.yellow;
			yellow.g = 0.55f;
			part.startColor = yellow;
		}
		Color c = part.startColor;
		c.a = 0.6f;
		part.startColor = c;
	}

	IEnumerator CWait(bool showed){
		if (showed) {
			yield return new WaitForSeconds(5);
			float size = rect.sizeDelta.x;
			while (true) {
				if (!pause) {
					// Shrinks toward 20 and hides once below 22; while paused it only waits a
					// frame.
					size = Mathf.Lerp (size, 20f, Time.deltaTime / 10 / StaticData.nowTimeScale);
					rect.sizeDelta = new Vector2 (size, size * 1.18116f);
					if (size < 22f) {
						HidePopup ();
						break;
					}
					yield return new WaitForFixedUpdate ();
				}else{
					yield return null;
				}
			}
		}else{
			// Lets the particle burst play before hiding; the delay is 0.3 seconds times
			// nowTimeScale.
			yield return new WaitForSeconds (0.3f * StaticData.nowTimeScale);
			HidePopup();
		}
	}

	public void HidePopup(){
		if (HidenPopupEvent != null) {
			HidenPopupEvent (this);	
		}
	}
}
