/*
 * Fakes tutorial counters: the click methods cycle a shared count through three preset text pairs,
 * the Progress methods set fixed figures, and a coroutine adds random amounts to my[3] until
 * stopped.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class setTextScript : MonoBehaviour {

	public List<Text> my;
	public int count;
	public int money;

	public void ___SetText_TUTORIAL_(){
		// count is shared by both cycling methods. At 3 it wraps, giving cases 1, 2, 3, 1 and so
		// on; values above 3 match no case.
		if(count+1 == 4) count = 0;
		switch( ++count ) {
		case 1:
			my[0].text = "2";
			my[1].text = "+2";
			break;
		case 2:
			my[0].text = "3";
			my[1].text = "+1";
			break;
		case 3:
			my[0].text = "6";
			my[1].text = "+3";
			break;
		}

	}

	public void ___SetTextDef_Tutorial(){
		my [0].text = "0";
	}

	public void ___SetText_TUTORIAL_Autoclick_(){
		if(count+1 == 4) count = 0;
		switch( ++count ) {
		case 1:
			my[0].text = "1";
			my[1].text = "+1";
			break;
		case 2:
			my[0].text = "2";
			my[1].text = "+1";
			break;
		case 3:
			my[0].text = "4";
			my[1].text = "+2";
			break;
		}
	}

	public void ___SetText_TUTORIAL_Progress_S1_(){
		my [0].text = my [2].text = "26";
		my [1].text = "-16";
	}
	public void ___SetText_TUTORIAL_Progress_S2_(){
		// Adds 100 to 9999, because integer Random.Range excludes its maximum; my[3] must hold an
		// integer.
		my [3].text = string.Format ("{0}", System.Convert.ToInt32 (my [3].text) + Random.Range (100, 10000));
	}

	public void ___SetText_TUTORIAL_Progress_def_(){
		my [0].text = my [2].text = "42";
		my [3].text = "1";
		if (my.Count > 4) {
			my[4].text = "0";
		}
	}
	public void ___SetText_TUTORIAL_Progress_S3_(){
		my [4].text = "20";
	}


	public void ___StartInfection_TUTOTIAL_(float speed){
		// Stopping first keeps a single loop running; speed 2 updates every 0.5 s.
		StopAllCoroutines ();
		StartCoroutine ("Infection",speed);
	}
	public void ___StopInfection_TUTORIAL_(){
		StopAllCoroutines ();
	}
	IEnumerator Infection(float speed){
		while (true) {
			___SetText_TUTORIAL_Progress_S2_();
			yield return new WaitForSeconds(1/speed);
		}
	}

}
