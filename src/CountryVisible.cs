/*
 * Shows the parent Image while a renderer on this object is visible to any camera and hides it
 * otherwise, through Unity's OnBecameVisible and OnBecameInvisible callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CountryVisible : MonoBehaviour
{
    Image CountryImg;

    void Awake()
    {
        CountryImg = GetComponentInParent<Image>();
    }

	void Start () 
    {
	}
	
	void Update () 
    {

	}

    void OnBecameVisible()
    {
        CountryImg.enabled = true;
    }
    void OnBecameInvisible()
    {
        CountryImg.enabled = false;
    }
}
