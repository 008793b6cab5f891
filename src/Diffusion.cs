using UnityEngine;

/// <summary>
/// The share plug-in's component on the photo camera; photocam names itself as the receiver of
/// its events.
/// </summary>
public class Diffusion : MonoBehaviour {
	public GameObject eventReceiver;
}
