// Stand-in for UnityEngine's Texture and Texture2D (engine not available here): only a size; every
// pixel reads as opaque white (the placeholders the Resources stand-in loads are opaque).
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}

		public Color GetPixel(int x, int y)
		{
			return Color.white;
		}
	}
}
