/*
 * Moves the object linearly from From to To in local, world or anchored coordinates, as chosen by
 * RePosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasTweenPosition : CanvasTween {
	
	public Vector3 From;
	public Vector3 To;
	public PositionStyle RePosition;
	private RectTransform myRectTransform;
	
	public enum PositionStyle{local, world, anchor};

	internal void Awake(){
		myRectTransform = GetComponent<RectTransform>();
	}
	
	protected override void Effect (float time)
	{
		switch(RePosition){
		case PositionStyle.local:
			transform.localPosition = From + (To - From) * time/Duration;
			break;
		case PositionStyle.world:
			transform.position = From + (To - From) * time/Duration;
			break;
		case PositionStyle.anchor:
			// Assigning to the Vector2 anchoredPosition drops z; halfway through, From (0,0) to
			// (100,50) gives (50,25).
			myRectTransform.anchoredPosition = From + (To - From) * time/Duration;
			break;
		}
	}

}
