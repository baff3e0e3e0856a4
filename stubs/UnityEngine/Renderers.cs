// Stand-in for UnityEngine's Renderer, SpriteRenderer, MeshRenderer and TextMesh (engine not
// available here): nothing is drawn; they keep sprite, colour, text and sorting, and a
// SpriteRenderer's bounds come from its sprite's size (pixels / pixelsPerUnit) and the scale.
namespace UnityEngine
{
	public class Renderer : Component
	{
		int m_SortingOrder;
		int m_SortingLayerID;
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }

		// World-space box; a plain renderer is a point at its position.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		Sprite m_Sprite;
		Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }

		public override Bounds bounds
		{
			get
			{
				if (m_Sprite == null)
					return new Bounds(transform.position, Vector3.zero);
				float ppu = m_Sprite.pixelsPerUnit > 0f ? m_Sprite.pixelsPerUnit : 100f;
				Vector3 s = transform.localScale;
				Transform p = transform.parent;
				while (p != null)
				{
					Vector3 ps = p.localScale;
					s = new Vector3(s.x * ps.x, s.y * ps.y, s.z * ps.z);
					p = p.parent;
				}
				Vector3 size = new Vector3(
					Mathf.Abs(m_Sprite.rect.width / ppu * s.x),
					Mathf.Abs(m_Sprite.rect.height / ppu * s.y),
					0f);
				return new Bounds(transform.position, size);
			}
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		string m_Text = "";
		TextAnchor m_Anchor = TextAnchor.UpperLeft;
		Color m_Color = Color.white;

		public string text { get { return m_Text; } set { m_Text = value; } }
		public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
}
