// Stand-in for Unity Analytics (UnityEngine.Analytics). The game only imports the namespace
// (Purchaser.cs) and uses none of its types; a namespace exists only while it holds a type,
// hence the internal placeholder.
namespace UnityEngine.Analytics
{
	internal static class AnalyticsPlaceholder
	{
	}
}
