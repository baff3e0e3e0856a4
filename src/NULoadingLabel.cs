/*
 * Animates trailing dots on the sibling Text, adding one every Interval seconds up to MaxDots and
 * then starting over.
 */
using UnityEngine;

using UnityEngine.UI;

public class NULoadingLabel : MonoBehaviour {

	Text text;

	public float MaxDots=3;

	public float Interval=0.33f;

	int dots=0;

	string original_value;
	float timer;

	// Use this for initialization
	void Start () {
		text=GetComponent<Text>();
		timer = Interval;
	}

	// Update is called once per frame
	void Update () {
		if (text.enabled) {
			if (timer > Interval) {
				timer = 0;
				// The base text is captured at the start of each cycle, so text changed by other
				// code is picked up.
				if (dots == 0)
					original_value = text.text;

				// With MaxDots 3 the ticks show one, two, three dots, then the plain text.
				if (dots == MaxDots) {
					dots = 0;
					text.text = original_value;
				} else { 
					dots ++;
				}
				text.text = original_value;
				for (int i = 0; i < dots; i++ ) {
					text.text += ".";
				}

			} else
				timer+=Time.deltaTime;

		}

	}
}
