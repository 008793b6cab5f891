/*
 * Keeps this object on the parent object's position each late frame and destroys it once that
 * object is gone.
 */
using UnityEngine;

public class burning : MonoBehaviour {
	public GameObject parent;
	void LateUpdate () {
		if(parent) {
			transform.position = parent.transform.position;
		}
		if(!parent) Destroy(gameObject);
	}
}
