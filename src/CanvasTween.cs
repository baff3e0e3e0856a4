/*
 * Base for UI tweens: enabling the object starts a coroutine that feeds elapsed time to the
 * subclass's Effect, and disabling stops it. Once plays forward, Loop restarts from 0, and
 * PingPong plays forward then back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class CanvasTween : MonoBehaviour {
	public float Duration = 1f;
	public bool unscaledTime;
	public Style PlayStyle;

	public enum Style{Once,Loop,PingPong};

	#region private func
	internal void OnEnable(){
		if (Duration > 0) {
			StartCoroutine ("EffectCoroutine");
		}
	}

	internal void OnDisable(){
		StopCoroutine("EffectCoroutine");
	}
	#endregion

	#region abstract func
	protected abstract void Effect (float time);
	#endregion

	#region stand MonoBehaviour
	IEnumerator EffectCoroutine(){
		do {
			Effect(0);
			if(unscaledTime){
				// Effect gets the time before each increment, then Duration once the pass ends;
				// Duration 1 with 0.3 s frames gives 0, 0, 0.3, 0.6, 0.9, 1.
				for(float time = 0f; time < Duration; time += Time.unscaledDeltaTime){
					yield return new WaitForEndOfFrame();
					Effect(time);
				}
			}else{
				for(float time = 0f; time < Duration; time += Time.deltaTime){
					yield return new WaitForEndOfFrame();
					Effect(time);
				}
			}
			Effect(Duration);

			if(PlayStyle == Style.PingPong){
				if(unscaledTime){
					for(float time = Duration; time >= 0f; time -= Time.unscaledDeltaTime){
						yield return new WaitForEndOfFrame(); 
						Effect(time);
					}
				}else{
					for(float time = Duration; time >= 0f; time -= Time.deltaTime){
						yield return new WaitForEndOfFrame();
						Effect(time);
					}
				}
			}
		} while(PlayStyle != Style.Once);
	}
	#endregion
}
