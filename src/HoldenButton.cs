/*
 * Makes a UI Image act as a toggle: each MouseUp flips the pressed state, tints the image gray or
 * white and raises OnDown or OnUp with this object.
 */
using UnityEngine;

public class HoldenButton : MonoBehaviour {
	
	public string Tag;
	private bool statePressed;
	public event GameObjectEvent OnDown;
	public event GameObjectEvent OnUp;
	
	public void MouseUp(){
		if (statePressed) {
			GetComponent<UnityEngine.UI.Image>().color=UnityEngine.Color.white;
			if(OnUp!=null)OnUp(gameObject);
			statePressed=false;
		} else {
			GetComponent<UnityEngine.UI.Image>().color=Color.gray;;
			if(OnDown!=null)OnDown(gameObject);
			statePressed=true;
		}
	}
	public void MouseDown(){
		// Darker hold tint, which the following MouseUp overwrites.
		GetComponent<UnityEngine.UI.Image>().color=new Color(0.35f,0.35f,0.35f);
	}
	/// <summary>
	/// Syncs the tint and state without raising either event.
	/// </summary>
	public void ChangeState(bool newState){
		if (newState) {
			GetComponent<UnityEngine.UI.Image>().color=UnityEngine.Color.gray;
			statePressed=true;
		}
		else{
			GetComponent<UnityEngine.UI.Image>().color=UnityEngine.Color.white;
			statePressed=false;
		}
	}
}
