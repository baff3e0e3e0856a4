/*
 * Spins the RectTransform every frame by SpeedVector degrees per second around its local axes.
 */
using UnityEngine;

public class NURotator : MonoBehaviour 
{
	public Vector3 SpeedVector;



	RectTransform rt;
	void Start () 
	{
		rt = GetComponent<RectTransform>();

	}
	
	// Update is called once per frame
	void Update () 
	{
		rt.Rotate (SpeedVector * Time.deltaTime);
	}
}
