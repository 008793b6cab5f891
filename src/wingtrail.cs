using UnityEngine;

/// <summary>
/// After one second the trail is detached so it stays in world space, and it is destroyed one
/// second later.
/// </summary>
public class wingtrail : MonoBehaviour {
    float timer = 2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        timer -= Time.deltaTime;
        if (timer < 1)
        {

            transform.parent = null;

        }
        if (timer < 0) { Destroy(this.gameObject); }
	}
}
