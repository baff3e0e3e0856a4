/*
 * Animates one pooled ship: on each enable it grows from zero to scale 9.5, and every frame it
 * turns to face its direction of travel as iTween moves it. Pause events from ShipPortsController
 * freeze both the growth and its particle systems.
 */
using System.Collections;
using UnityEngine;

public class ship : MonoBehaviour {

	Vector3 lastPos;
    private bool pause;
	public ParticleSystem[] particles;
	private float targetAngle;
	private float where;
	private float forlerp;
	public void TimeScaleChangedHandler(bool value){
		foreach (var item in particles) {
			if (value) {
				item.Pause ();
			}else{
				item.Play ();
			}
		}
		pause = value;
	}
    private void OnEnable()
    {
        StartScaling();
    }
    private void OnDisable()
    {
        StopAllCoroutines();
    }
    void LateUpdate(){
		if (lastPos != transform.position) {
			Vector3 Vect = transform.position - lastPos;
            if (Vect != Vector3.zero) {
                // The angle comes from the movement since the last frame; moving straight up gives
                // 90° about the z axis.
                targetAngle = Mathf.Atan2(Vect.y, Vect.x) * Mathf.Rad2Deg;

                transform.rotation = Quaternion.AngleAxis(targetAngle, Vector3.forward);
            }
			lastPos = transform.position;
		}
	}
    public void StartScaling()
    {
        StartCoroutine(Scaling());
    }
    IEnumerator Scaling(){
		transform.localScale = Vector2.zero;
		while (true) {
			if (!pause) {
                // Grows 20 units per second of unpaused time and reaches 9.5 in about 0.48 s.
                transform.localScale += new Vector3(Time.deltaTime*20f, Time.deltaTime*20f);
				if (transform.localScale.x >= 9.5f) {
					transform.localScale = new Vector2 (9.5f, 9.5f);
					break;
				}
				yield return new WaitForFixedUpdate ();
			} else {
				yield return null;
			}
		}
	}
}
