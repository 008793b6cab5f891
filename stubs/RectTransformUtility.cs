// Stand-in for the Unity engine (UnityEngine): RectTransformUtility. Plain replacement so the game's scripts build and run without Unity.
// Plain projection: a world point maps to the screen by dropping z and scaling x and y by PixelsPerUnit;
// the inverse maps a screen point back onto the rectangle's plane. The camera is not consulted.

namespace UnityEngine
{
	public sealed class RectTransformUtility
	{
		internal const float PixelsPerUnit = 100f;

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return new Vector2(worldPoint.x * PixelsPerUnit, worldPoint.y * PixelsPerUnit);
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = new Vector3(screenPoint.x / PixelsPerUnit, screenPoint.y / PixelsPerUnit, rect.position.z);
			return true;
		}
	}
}
