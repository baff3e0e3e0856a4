// Stand-in for the publisher SDK's build-settings parser (SDK not available here): reads the build's
// bundle id, payment kind and banner flag from Resources/am_builds.txt, plain `key=value` lines.
using UnityEngine;

namespace AMConfigsParser
{
	public class AMBuildParams
	{
		public string bundle;
		public string payment;
	}

	public static class AMBuildParamsInside
	{
		public static string bundle
		{
			get { return AMParseJsonConfig.Get("bundle", ""); }
		}

		public static bool hasBanner
		{
			get { return AMParseJsonConfig.Get("hasBanner", "false").Trim().ToLower() == "true"; }
		}
	}

	public static class AMParseJsonConfig
	{
		const string FileName = "am_builds";

		public static AMBuildParams GetAMBuildParams()
		{
			AMBuildParams p = new AMBuildParams();
			p.bundle = Get("bundle", "");
			p.payment = Get("payment", "free");
			return p;
		}

		internal static string Get(string key, string defaultValue)
		{
			TextAsset asset = Resources.Load<TextAsset>(FileName);
			if (asset == null)
				return defaultValue;
			foreach (string raw in asset.text.Split('\n'))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.StartsWith("#") || eq <= 0)
					continue;
				if (line.Substring(0, eq).Trim() == key)
					return line.Substring(eq + 1).Trim();
			}
			return defaultValue;
		}
	}
}
