/*
 * Pins an object to an edge, a corner or the centre of the main orthographic camera's view, then
 * shifts it by Offset. It runs on Start, in the editor too, and can be rerun from the context
 * menu.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlignScript : MonoBehaviour
{
    public enum VerticalAlign
    {
        /// <summary>
        /// The values -1, 0 and 1 multiply the half extents of the view.
        /// </summary>
        Bottom = -1, Mid = 0, Top = 1
    }

    public enum HorizontalAlign
    {
        Left = -1, Mid = 0, Right = 1
    }

    public VerticalAlign VerticalAnchor;
    public HorizontalAlign HorizontalAnchor;

    public Vector2 Offset;

    [ContextMenu("Replace")]
    public void Replace()
    {
        Camera c = Camera.main;
        float cameraRatio = (float)c.pixelWidth / c.pixelHeight;
        float cameraOffset = Camera.main.orthographicSize;

        // orthographicSize is half the view height, so half the width is the aspect ratio times
        // it. At 16:9 and size 5, Right and Top place the object at the camera position plus
        // (8.89, 5).
        Vector2 levelRatio = new Vector2(cameraRatio * cameraOffset, cameraOffset);

        transform.position = new Vector3(c.transform.position.x + levelRatio.x * (int)HorizontalAnchor, c.transform.position.y + levelRatio.y * (int)VerticalAnchor, transform.position.z);
        // Translate moves along the object's own local axes, so a rotated object is offset along
        // its rotation.
        transform.Translate(Offset.x, Offset.y, 0);
    }

    // Use this for initialization
    void Start()
    {
        Replace();
    }
}
