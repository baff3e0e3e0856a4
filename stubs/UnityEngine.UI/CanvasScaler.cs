// Stand-in for UnityEngine.UI's CanvasScaler and GraphicRaycaster (engine not available here):
// the scaler keeps its mode (the screen is not scaled); the raycaster marks a canvas whose
// graphics EventSystem.RaycastAll may hit.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode
		{
			ConstantPixelSize = 0,
			ScaleWithScreenSize = 1,
			ConstantPhysicalSize = 2
		}

		ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;

		public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
	}

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
