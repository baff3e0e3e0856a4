// Stand-in for UnityEngine.EventSystems.UIBehaviour (engine not available here): the base of the
// UI components; only IsActive.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		// Enabled and on an active object.
		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}
}
