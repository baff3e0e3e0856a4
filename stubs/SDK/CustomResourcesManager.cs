// Stand-in for the publisher SDK's resources manager (SDK not available here): the SDK is ready at
// once, so isInitPlugin calls back straight away; nothing is downloaded.
using System;

namespace CustomCode
{
	public class CustomResourcesManager
	{
		static CustomResourcesManager instance = new CustomResourcesManager();

		public static CustomResourcesManager Instance
		{
			get { return instance; }
		}

		public static void isInitPlugin(Action callback)
		{
			if (callback != null)
				callback();
		}

		// The game leaves the running level (restart); the stand-in has nothing to release.
		public void OnApplicationInactive()
		{
		}
	}
}
