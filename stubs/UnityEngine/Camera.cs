// Stand-in for UnityEngine's Camera (engine not available here): an orthographic camera on a
// 1280x720 screen (Screen.width/height) that keeps its size and viewport rect; nothing is drawn.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float m_OrthographicSize = 5f;

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		// The viewport, in parts of the screen (0..1).
		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		public int pixelWidth { get { return (int)(Screen.width * Mathf.Clamp01(m_Rect.width)); } }
		public int pixelHeight { get { return (int)(Screen.height * Mathf.Clamp01(m_Rect.height)); } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in StandInScene.AllObjects())
				{
					if (!go.activeInHierarchy || go.tag != "MainCamera")
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		// Orthographic projection: the camera's position is the centre of its viewport.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float halfH = orthographicSize;
			float halfW = orthographicSize * aspect;
			float sx = m_Rect.x * Screen.width + pixelWidth * 0.5f;
			float sy = m_Rect.y * Screen.height + pixelHeight * 0.5f;
			if (halfH != 0f)
			{
				sx += (position.x - cam.x) / halfW * pixelWidth * 0.5f;
				sy += (position.y - cam.y) / halfH * pixelHeight * 0.5f;
			}
			return new Vector3(sx, sy, position.z - cam.z);
		}
	}
}
