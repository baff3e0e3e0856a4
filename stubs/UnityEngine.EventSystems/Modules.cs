// Stand-in for UnityEngine.EventSystems' raycaster and input modules and EventTrigger (engine not
// available here): components the UI set-up adds; the host feeds clicks itself, so they hold
// nothing.
namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
		protected BaseRaycaster()
		{
		}
	}

	[RequireComponent(typeof(EventSystem))]
	public abstract class BaseInputModule : UIBehaviour
	{
		protected BaseInputModule()
		{
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		protected PointerInputModule()
		{
		}
	}

	public class StandaloneInputModule : PointerInputModule
	{
		public StandaloneInputModule()
		{
		}
	}

	public class BaseInput : UIBehaviour
	{
		public BaseInput()
		{
		}
	}

	public class EventTrigger : MonoBehaviour
	{
		public EventTrigger()
		{
		}
	}
}
