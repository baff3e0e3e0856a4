// Stand-in for UnityEngine.UI's Selectable (engine not available here): the base of the
// interactive UI controls; keeps interactable, target graphic and transition.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public enum Transition
		{
			None = 0,
			ColorTint = 1,
			SpriteSwap = 2,
			Animation = 3
		}

		bool m_Interactable = true;
		Graphic m_TargetGraphic;
		Transition m_Transition = Transition.ColorTint;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

		// The target graphic as an Image.
		public Image image
		{
			get { return m_TargetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}

		// Interactable, and no CanvasGroup above it turns interaction off.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup cg = t.GetComponent<CanvasGroup>();
				if (cg != null && cg.enabled && !cg.interactable)
					return false;
			}
			return true;
		}

		void Awake()
		{
			// As in Unity: with no target graphic set, the object's own Graphic is used.
			if (m_TargetGraphic == null)
				m_TargetGraphic = GetComponent<Graphic>();
		}
	}
}
