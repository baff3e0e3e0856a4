// Stand-in for UnityEngine.UI's Text (engine not available here): keeps its string and font
// settings; the host's `show` prints the text.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string m_Text = "";
		Font m_Font;
		int m_FontSize = 14;
		FontStyle m_FontStyle = FontStyle.Normal;
		TextAnchor m_Alignment = TextAnchor.UpperLeft;
		float m_LineSpacing = 1f;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
	}
}
