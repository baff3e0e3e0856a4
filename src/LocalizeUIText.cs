/*
 * Translates the sibling Text's content once through Localizator and then removes itself. The Text
 * stays hidden from Awake until that happens, and Update retries until Localizator is initialised;
 * in the editor it forces initialisation instead.
 */
using UnityEngine;
using UnityEngine.UI;


public class LocalizeUIText : MonoBehaviour {

	private Text text;

	

	void Awake() {
		if (!text) {
			text = GetComponent<Text>();
			if (text)
				text.enabled = false;
		}

		if (!text)
			Destroy(this);
	}

	void Start() {
		if (Localizator.isInited)
			MakeLocalized();
	}

	public void ForceUpdate(){
		MakeLocalized ();
	}

	void Update() {
		if (text && !text.enabled)
			MakeLocalized();
	}

	void MakeLocalized() {
		if (Application.isPlaying) {
			if (Localizator.isInited) {
				if (!text)
					text = GetComponent<Text>();
				
				
				// The current text is used as the lookup key, so this must run only once: the
				// text shown from here on stops Update (the Destroy below waits for the frame's end).
				text.text = Localizator.Localize(text.text);
				
				
				text.enabled = true;
				
				Destroy(this);
			} else if (Application.isEditor) {
				if (!text)
					text = GetComponent<Text>();
				
				Localizator.ForceInit();
				
				text.text = Localizator.Localize(text.text);
				
				
				text.enabled = true;
				
				Destroy(this);
			}
		}
	}
	
}
