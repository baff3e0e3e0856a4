// Stand-in for UnityEngine.EventSystems' raycaster and input modules and EventTrigger (engine not
// available here): components the UI set-up adds; the host feeds clicks itself, so they hold
// nothing.
namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
	}

	[RequireComponent(typeof(EventSystem))]
	public abstract class BaseInputModule : UIBehaviour
	{
	}

	public abstract class PointerInputModule : BaseInputModule
	{
	}

	public class StandaloneInputModule : PointerInputModule
	{
	}

	public class BaseInput : UIBehaviour
	{
	}

	public class EventTrigger : MonoBehaviour
	{
	}
}
