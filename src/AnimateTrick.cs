/*
 * Cycles an Image through a list of sprites, showing the next one every timer seconds from Start
 * and wrapping to the first after the last.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AnimateTrick : MonoBehaviour {

    private Image uitex;
    public List<Sprite> texture = new List<Sprite>();

    private int count = 0;
    public float timer;
	// Use this for initialization
	void Start () {
        uitex = gameObject.GetComponent<Image>();
        count = 0;
        InvokeRepeating("Animate", 0f, timer);
	
	}

    void Animate()
    {
        // An empty list makes this index out of range on the first call.
        uitex.sprite = texture[count];
        count++;
        if (count >= texture.Count)
        {
            count = 0;
        }
    }
}
