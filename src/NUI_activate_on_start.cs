/*
 * Switches on every listed GameObject in Awake, then removes this component.
 */
using UnityEngine;

public class NUI_activate_on_start : MonoBehaviour {

public GameObject[] GOS;

void Awake () 
{
foreach (GameObject GO in GOS) GO.active = true;
Destroy (this);
}
}
