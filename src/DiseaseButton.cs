using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button image with a pressed (Down) and a released (Up) look, in the virus or the antidote
/// colours.
/// </summary>
public class DiseaseButton : MonoBehaviour {

	public bool isVirus;
	Image image;

	public void Up(){
		SetSprite(isVirus ? "DButtonVirusUp" : "DButtonAntivirusUp");
	}

	public void Down(){
		SetSprite(isVirus ? "DButtonVirusDown" : "DButtonAntivirusDown");
	}

	void SetSprite(string key){
		if (image == null) image = GetComponent<Image>();
		image.sprite = StaticData.Sprites[key];
	}
}
