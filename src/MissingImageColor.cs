/*
 * Tints the sibling Image with color when no sprite is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissingImageColor : MonoBehaviour 
{
    public Color color=Color.black;
	// Use this for initialization
	void Awake () 
	{
	    Image im=GetComponent<Image>();
        if (im && !im.sprite)
        {
            im.color = color;
        }	
	}
}
