// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, GUISkin; engine not
// available here): styles are plain data and GUI.Label draws nothing.
namespace UnityEngine
{
	public class GUI
	{
		public static int depth { get; set; }

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }

		public GUIStyleState()
		{
			textColor = Color.black;
		}
	}

	public sealed class GUIStyle
	{
		GUIStyleState m_Normal = new GUIStyleState();

		public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
	}

	public sealed class GUISkin : Object
	{
		GUIStyle m_Label = new GUIStyle();

		public GUIStyle label { get { return m_Label; } set { m_Label = value; } }
	}
}
