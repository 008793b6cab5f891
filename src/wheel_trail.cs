/*
 * Destroys the trail two seconds after it is detached from its parent.
 */
using UnityEngine;

public class wheel_trail : MonoBehaviour {

	float timer=2;
	void Update () {

        if (transform.parent==null)
        {
            timer -= Time.deltaTime;
        }if (timer<0)
        { Destroy(this.gameObject); }
	}
}
