/*
 * Fades a CanvasGroup's alpha linearly from From to To, adding the group if it is missing; From 0,
 * To 1, Duration 2 at time 0.5 gives 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasTweenAlfa : CanvasTween {

	public float From;
	public float To;
	private CanvasGroup myCanvasGroup;

	internal void Awake (){
		myCanvasGroup = GetComponent<CanvasGroup> ();
		if(myCanvasGroup == null)
			myCanvasGroup = gameObject.AddComponent<CanvasGroup>();
	}

	protected override void Effect (float time)
	{
		myCanvasGroup.alpha = From + (To - From) * time/Duration;
	}
}
