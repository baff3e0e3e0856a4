/*
 * Lays out a three-piece sprite label (left cap, stretched middle and right cap) around a
 * TextMesh, and sizes the middle to the text length. Awake caches the child parts. OnValidate runs
 * from the editor and from SetText, and rebuilds the text, width, anchored positions and sorting.
 * Each piece is placed from the world bounds of its neighbour, so the middle is scaled before the
 * caps move.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {
	
	public string Text;
	
	public  float BaseScaleX;
	public  float WidthMultipler;
	
	public Vector2 TextOffset;
	public enum Anchor {left,mid,right};
	public Anchor anchor;
	
	public int SortingLayer;
	public int SortingOrder;
	
	Transform left, mid, right;
	TextMesh textM;
	
	void Awake(){
		left=transform.Find("_left");
		mid=transform.Find("_mid");
		right=transform.Find("_right");
		textM=transform.Find("_textM").GetComponent<TextMesh>();
	}
	
	void OnValidate () {
		// The editor can call OnValidate before Awake has run, so the children are looked up here
		// first.
		if(textM==null) Awake();
		textM.text=Text;
		
		// Middle width grows linearly with character count: BaseScaleX 1 and WidthMultipler 0.2
		// with five characters give x scale 2.
		mid.localScale=new Vector3(BaseScaleX+WidthMultipler*Text.Length, mid.localScale.y, mid.localScale.z);
		
		// Centered: the middle sits at the origin, and each cap is offset by half its own width
		// plus half the middle's.
		if(anchor==Anchor.mid){
			textM.anchor=TextAnchor.MiddleCenter;
			textM.transform.localPosition=Vector2.zero+TextOffset;
			mid.localPosition=Vector3.zero;
			left.position=new Vector3(mid.position.x-mid.GetComponent<SpriteRenderer>().bounds.size.x/2-left.GetComponent<SpriteRenderer>().bounds.size.x/2, left.position.y, left.position.z);
			right.position=new Vector3(mid.position.x+mid.GetComponent<SpriteRenderer>().bounds.size.x/2+right.GetComponent<SpriteRenderer>().bounds.size.x/2, right.position.y, right.position.z);
		}
		else if(anchor==Anchor.left){
			textM.anchor=TextAnchor.MiddleLeft;
			textM.transform.localPosition=new Vector2(left.GetComponent<SpriteRenderer>().bounds.size.x, 0)+TextOffset;
			left.localPosition=new Vector3(left.GetComponent<SpriteRenderer>().bounds.size.x/2, left.localPosition.y, left.localPosition.z);
			mid.position=new Vector3(mid.GetComponent<SpriteRenderer>().bounds.size.x/2+left.GetComponent<SpriteRenderer>().bounds.size.x/2+left.position.x, mid.position.y, mid.position.z);
			right.position=new Vector3(mid.GetComponent<SpriteRenderer>().bounds.size.x/2+mid.position.x+right.GetComponent<SpriteRenderer>().bounds.size.x/2, right.position.y, right.position.z);
		}
		else if(anchor==Anchor.right){
			textM.anchor=TextAnchor.MiddleRight;
			textM.transform.localPosition=new Vector2(-left.GetComponent<SpriteRenderer>().bounds.size.x, 0)+TextOffset;
			right.localPosition=new Vector3(-right.GetComponent<SpriteRenderer>().bounds.size.x/2, right.localPosition.y, right.localPosition.z);
			mid.position=new Vector3( right.position.x-mid.GetComponent<SpriteRenderer>().bounds.size.x/2-right.GetComponent<SpriteRenderer>().bounds.size.x/2, mid.position.y, mid.position.z);
			left.position=new Vector3(mid.position.x-mid.GetComponent<SpriteRenderer>().bounds.size.x/2-left.GetComponent<SpriteRenderer>().bounds.size.x/2, left.position.y, left.position.z);
		}
		
		SetOrderAndLayer(mid.GetComponent<SpriteRenderer>(),SortingLayer,SortingOrder);
		SetOrderAndLayer(left.GetComponent<SpriteRenderer>(),SortingLayer,SortingOrder);
		SetOrderAndLayer(right.GetComponent<SpriteRenderer>(),SortingLayer,SortingOrder);
		
		// One order higher so the text draws over all three pieces.
		SetOrderAndLayer(textM.GetComponent<Renderer>(),SortingLayer,SortingOrder+1);
	}
	
	
	public void SetText(string txt){
		Text=txt;
		OnValidate();
	}
	void SetOrderAndLayer(Renderer target, int layer, int order){
		target.sortingOrder=order;
		target.sortingLayerID=layer;
	}
}
