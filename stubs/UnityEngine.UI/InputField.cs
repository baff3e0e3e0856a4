// Stand-in for UnityEngine.UI's InputField (engine not available here): keeps its text (shown in
// its text component); the host types into it and then invokes onEndEdit with the text.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[System.Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		string m_Text = "";
		Text m_TextComponent;
		Graphic m_Placeholder;
		SubmitEvent m_OnEndEdit = new SubmitEvent();

		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

		public string text
		{
			get { return m_Text; }
			set
			{
				string t = value ?? "";
				m_Text = t;
				if (m_TextComponent != null)
					m_TextComponent.text = t;
			}
		}
	}
}
