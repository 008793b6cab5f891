// Stand-in for Unity.Lang.Utils, an outside build flag whose code is not in the project.
// isC4Mod() answers false (the standard build) unless the environment variable C4MOD is "true".
using System;

namespace Unity.Lang
{
	public static class Utils
	{
		public static bool isC4Mod()
		{
			return string.Equals(Environment.GetEnvironmentVariable("C4MOD"), "true", StringComparison.OrdinalIgnoreCase);
		}
	}
}
