/*
 * Shows a cost label briefly: NewCostValue writes the value, with a plus before positives, and
 * restarts the timer that Update counts down.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows "+cost" beside the DNA/money counter for a moment.
/// </summary>
public class InfoAboutNewCoins : MonoBehaviour {

	public Text CoinsText;
	public float ShowTime = 1.5f;
	float timeLeft;

	public void NewCostValue(int cost){
		if (CoinsText == null) CoinsText = GetComponent<Text>();
		CoinsText.text = cost > 0 ? "+" + cost : cost.ToString();
		CoinsText.gameObject.SetActive(true);
		timeLeft = ShowTime;
	}

	void Update(){
		if (timeLeft > 0) {
			// Unscaled time lets the label still hide while the game's time is stopped.
			timeLeft -= Time.unscaledDeltaTime;
			if (timeLeft <= 0)
				CoinsText.gameObject.SetActive(false);
		}
	}
}
