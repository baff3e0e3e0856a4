/*
 * Applies a stored sorting layer and order to this object's SpriteRenderer on Start, also in edit
 * mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrderAndLayer : MonoBehaviour {
	
	public int Layer;
	public int Order;
	
	void Start () {
		GetComponent<SpriteRenderer>().sortingOrder=Order;
		GetComponent<SpriteRenderer>().sortingLayerID=Layer;
	}
	void OnValidate(){
		
	}
	[ContextMenu("SetAboveParent")]
	public void SetAboveParent(){
		// Copies the parent's layer and sets the order one above the parent's.
		SpriteRenderer p=transform.parent.GetComponent<SpriteRenderer>();
		if(p){
			Layer=p.sortingLayerID;
			Order=p.sortingOrder+1;
			OnValidate();
		}
	}
}
