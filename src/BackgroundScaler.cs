/*
 * Scales a sprite to cover the whole view of the main orthographic camera, with the sprite placed
 * at the world origin.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundScaler : MonoBehaviour
{
    bool started = false;

    // Use this for initialization
    void Start()
    {
        Fill();
    }

    [ContextMenu("Fill")]
    public void Fill()
    {
        Camera c = Camera.main;
        // The scale is reset first so that bounds give the sprite's unscaled size.
        transform.localScale = Vector3.one;
        transform.position = Vector3.zero;
        Vector2 objSize = GetComponent<SpriteRenderer>().bounds.size;
        float cameraRatio = (float)c.pixelWidth / c.pixelHeight;
        float cameraOffset = c.orthographicSize * 2;
        Vector2 levelRatio = new Vector2(cameraRatio * cameraOffset, cameraOffset);
        // The sprite is scaled uniformly to the view height, then x alone is widened if it is
        // still too narrow. For a 17.8 by 10 view and an 8 by 5 sprite, the scale is 2, which
        // gives only 16 in width, so x becomes 2.225.
        Vector2 scaler = new Vector2(levelRatio.y / objSize.y, levelRatio.y / objSize.y);
        if (objSize.x * scaler.x < levelRatio.x)
            scaler.x = levelRatio.x / objSize.x;
        transform.localScale = new Vector3(scaler.x, scaler.y, 1);
    }
}
