// Stand-in for UnityEngine's Sprite (engine not available here): a rectangle of a texture with a
// pivot and pixels-per-unit, made by Sprite.Create as Unity does.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit = 100f;

		Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.m_Texture = texture;
			s.m_Rect = rect;
			s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.m_PixelsPerUnit = pixelsPerUnit;
			return s;
		}

		public Texture2D texture { get { return m_Texture; } }

		// In pixels of the texture.
		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }

		// In pixels from the rect's lower-left corner.
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }

		// Texture coordinates of the quad's corners: top-left, top-right, bottom-left, bottom-right.
		public Vector2[] uv
		{
			get
			{
				float w = m_Texture != null && m_Texture.width > 0 ? m_Texture.width : 1f;
				float h = m_Texture != null && m_Texture.height > 0 ? m_Texture.height : 1f;
				float u0 = m_Rect.xMin / w, u1 = m_Rect.xMax / w;
				float v0 = m_Rect.yMin / h, v1 = m_Rect.yMax / h;
				return new Vector2[] { new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u0, v0), new Vector2(u1, v0) };
			}
		}
	}
}
