// Stand-in for UnityEngine's Font (engine not available here): a named font asset; no glyphs.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}
}
