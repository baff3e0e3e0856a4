/*
 * Replaces the attached Text's content once, in Start, with its Translator translation; text
 * set later stays untranslated.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransScriptNew : MonoBehaviour {

	private Text myText;

	internal void Awake() {
		myText = GetComponent<Text>();
	}
	
	// Use this for initialization
	internal void Start () {
		myText.text = Translator.Trans(myText.text);	
	}
}
