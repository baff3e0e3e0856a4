/*
 * Draws a sprite progress bar whose fill is re-cut from the Fill texture at a width proportional
 * to currentTime/totalTime. StartTimer advances it once per second, raising Tick each step and
 * Ended afterwards; ShowValue draws a fixed value. Start runs once, guarded by started, and is
 * forced by OnValidate and by both public entries.
 */
using UnityEngine;
using System.Collections;

public class PBar : MonoBehaviour {
	
	public event EmptyEvent Tick;
	public event EmptyEvent Ended;
	
	public Sprite Fill;
	public Sprite Back;

	public int SortingLayer;
	public int SortingOrder;
	
	SpriteRenderer fillRender;
	SpriteRenderer backRender;
	
	float totalTime;
	public int TotalTime{get{return (int)totalTime;}}
	float currentTime;
	public int CurrentTime{get{return (int)currentTime;}}
	
	float fillWidth;
	float fillHeight;
	
	bool started=false;
	
	void Start () {
		if(started)return;
		
		fillRender=gameObject.transform.Find("_Fill").GetComponent<SpriteRenderer>();
		backRender=gameObject.transform.Find("_Back").GetComponent<SpriteRenderer>();
		
		Validate();
		
		started=true;
	}
	void OnValidate () {
		Start();
		Validate();
	}
	
	void Validate(){
		fillRender.sprite=Fill;
		backRender.sprite=Back;
		
		SetOrderAndLayer(ref fillRender,SortingLayer,SortingOrder+1);
		SetOrderAndLayer(ref backRender,SortingLayer,SortingOrder);
		
		fillWidth=fillRender.sprite.rect.width;
		fillHeight=fillRender.sprite.rect.height;
		
		// With Sprite.Create's default 100 pixels per unit this is half the fill width, so the
		// left-pivoted fill begins where a centered sprite of that width would.
		fillRender.transform.localPosition=new Vector2(-fillWidth/200,0);
		
		Rect re=new Rect(0,0,fillWidth,fillHeight);
		fillRender.sprite= Sprite.Create(Fill.texture,re,new Vector2(0f,0.5f));
	}
	
	public void StartTimer(float start, float end){
		if(!started)Start ();
		// Stops a running Timer so that two never advance the same bar.
		StopAllCoroutines();
		totalTime=end;
		currentTime=start;
		StartCoroutine(Timer());
	}
	public void StartTimer(float end){
		StartTimer(0,end);
	}
	public void ShowValue(float start, float end){
		if(!started)Start ();
		StopAllCoroutines();
		totalTime=end;
		currentTime=start;
		Rect re=new Rect(0,0, currentTime/totalTime*fillWidth, fillHeight);
		fillRender.sprite= Sprite.Create(Fill.texture, re, new Vector2(0f,0.5f));
	}
	
	IEnumerator Timer(){
		// Runs while currentTime < totalTime+1, so StartTimer(3) ticks at 0, 1, 2 and 3, then
		// raises Ended one second after the last tick.
		while(currentTime<totalTime+1){
			if(Tick!=null)Tick();
			
			Rect re=new Rect(0,0, currentTime/totalTime*fillWidth, fillHeight);
			// Frees the previous runtime-created sprite before replacing it.
			Destroy(fillRender.sprite);
			fillRender.sprite= Sprite.Create(Fill.texture, re, new Vector2(0f,0.5f));
			
			currentTime++;
			yield return new WaitForSeconds(1);
		}
		if(Ended!=null)Ended();
	}
	
	public void SetOrderAndLayer(ref SpriteRenderer pic,int layer, int order){
		pic.sortingLayerID=layer;
		pic.sortingOrder=order;
	}
}
