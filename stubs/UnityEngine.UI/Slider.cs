// Stand-in for UnityEngine.UI's Slider (engine not available here): a value, raising
// onValueChanged when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[System.Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		float m_Value;
		SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public virtual float value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value)
					return;
				m_Value = value;
				m_OnValueChanged.Invoke(value);
			}
		}
	}
}
