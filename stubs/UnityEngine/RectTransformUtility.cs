// Stand-in for UnityEngine's RectTransformUtility (engine not available here): screen points and
// rects of RectTransforms, taking a UI element's world position (its transform.position) as
// screen pixels, as on an overlay canvas at scale 1.
namespace UnityEngine
{
	public sealed class RectTransformUtility
	{
		RectTransformUtility()
		{
		}

		// Pixel snapping changes nothing here: the rect itself.
		public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas)
		{
			if (rectTransform == null)
				return new Rect();
			return rectTransform.rect;
		}

		// The point relative to the rect's pivot (its position); true when the plane is hit, always here.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			if (rect == null)
				return false;
			Vector3 p = rect.position;
			localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
			return true;
		}

		// The screen rect of a RectTransform: its position plus its local rect.
		internal static Rect WorldRect(RectTransform rt)
		{
			Rect r = rt.rect;
			Vector3 p = rt.position;
			return new Rect(p.x + r.x, p.y + r.y, r.width, r.height);
		}
	}
}
