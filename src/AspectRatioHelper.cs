/*
 * Sets the AspectRatioFitter's ratio to the Image sprite's width over height, e.g. 200 by 100
 * gives 2. It runs at Awake and, in the editor, every frame, so sprite swaps show at once; without
 * a sprite the ratio is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AspectRatioHelper : MonoBehaviour
{
    AspectRatioFitter fitter;
    Image          img;

    private void Awake()
    {
        Do();
    }

    private void Do()
    {
        fitter = this.GetComponent<AspectRatioFitter>();
        img    = this.GetComponent<Image>();
        if (img.sprite != null)
        {
            float aspect = img.sprite.rect.width / img.sprite.rect.height;
            fitter.aspectRatio = aspect;
        }
    }
    
    // ONLY IN EDITOR
    private void Update()
    {
        if (Application.isEditor)
        {
            Do();
        }
    }
}
