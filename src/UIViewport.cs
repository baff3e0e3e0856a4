/*
 * Sizes and places this camera so its viewport covers the screen rectangle between two world
 * points as seen by a source camera. Every LateUpdate projects both points through the source
 * camera and turns them into a normalized viewport rect. The orthographic size is scaled by that
 * rect's height. The camera is switched off while the top-left object is inactive.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it follow the area under the specified game object.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;		// If no source camera is set, Camera.main will be assumed
	public Transform topLeft;		// Top-left point that should be followed
	public Transform bottomRight;	// Bottom-right point that should be followed
	public float fullSize = 1f;		// Orthographic size of the camera when camera view is 100%

	Camera mCam;					// Cached camera component for modifying orthographic size

	// Cache the necessary components and variables
	void Start ()
	{
		mCam = GetComponent<Camera>();
		// Start runs before the first LateUpdate, so both the cached camera and the source camera
		// are set by then.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	// At the end of the frame, update the viewport rectangle
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
				
				// Screen y grows upward, so the rect starts at the bottom-right point's y; e.g. on
				// a 1000x500 screen with p0=(100,400) and p1=(300,100) the rect is x 0.1, y 0.2,
				// width 0.2, height 0.6.
				Rect rect = new Rect(p0.x / Screen.width, p1.y / Screen.height, (p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);
				// With fullSize 1 and a rect height of 0.6, the size becomes 0.6, so world units
				// keep the same on-screen scale as the full-screen view.
				float size = fullSize * rect.height;
				
				// Assigns only when a value has changed, so nothing is written on frames where the
				// area stays still.
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
