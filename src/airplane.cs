using UnityEngine;

/// <summary>
/// Script of the "airplane" prefab. AirportsController moves the plane itself; here its particles
/// (the trail) pause and resume with the game, as ship does.
/// </summary>
public class airplane : MonoBehaviour {

	public ParticleSystem[] particles = new ParticleSystem[0];

	public void TimeScaleChangedHandler(bool value){
		foreach (var item in particles)
			if (value) item.Pause (); else item.Play ();
	}
}
