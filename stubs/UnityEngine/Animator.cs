// Stand-in for UnityEngine's Animator (engine not available here): no animation runs; it keeps
// the bool parameters and the speed the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		float m_Speed = 1f;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		// Back to the start state: the parameters return to their defaults.
		public void Rebind()
		{
			m_Bools.Clear();
		}
	}
}
