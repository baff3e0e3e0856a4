/*
 * Scrolls a news line across the screen. StartRun sets the text and colour (red for important) and
 * marks the line busy. LateUpdate moves the rect toward x = -500 on every unpaused frame, and on
 * arrival resets it to the start and raises EndRunEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsText : MonoBehaviour {
	private Vector2 Position;
	public Vector2 startPosition = new Vector2(1500,0);
	private float speed = 300;
	private Text Text;
	private RectTransform rect;
	private Vector2 target;
	private bool pause;
	public bool Busy;
	public event EmptyEvent EndRunEvent;
	void Awake () {
		Text = GetComponent<Text>();
		rect = GetComponent<RectTransform>();
		Position = startPosition;
		target = new Vector2 (-500, 0);
	}

	public void TimeScaleChangedHandler(bool value){
		pause = value;
	}
	public void StartRun(string text){
		StartRun (text, false);
	}
	public void StartRun (string text, bool isImportant) {
		if (this.gameObject.activeInHierarchy) {
		StopAllCoroutines ();
		Text.text = text;
			if (isImportant) {
				Text.color = Color.red;
			}else{
				Text.color = Color.white;
			}
			Busy = true;
		}
	}
	void LateUpdate () {
		if (!pause) {
			Position = Vector2.MoveTowards(Position, target, Time.deltaTime*80f);
			// The move toward the target is capped at 80 units per second and then blended from
			// the current anchored position.
			Position = Vector2.Lerp(rect.anchoredPosition, Position, Time.deltaTime*80f);
			rect.anchoredPosition = Position;
			if ((rect.anchoredPosition - target).sqrMagnitude < 0.1f) {
				// The reset to the start and Busy = false happen only when EndRunEvent has a
				// subscriber.
				if (EndRunEvent != null) {
					Position = startPosition;
					rect.anchoredPosition = Position;
					Busy = false;
					EndRunEvent ();
				}
			}
		}
	}
}
