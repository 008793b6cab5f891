/*
 * Shows a floating "+count" text that rises toward a point above its spawn, faces the camera
 * root's yaw, and shrinks away before destroying itself after 0.9 seconds of unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_score_indi : MonoBehaviour {

    Vector3 start_pos = new Vector3();
	    internal int count;
    float life = 0.9f;
	void Start () {
        // count must be set before Start runs. The rise is 1 + count × 0.25 clamped to 1..3: count
        // 4 gives 2 units, and count 10 gives 3.5, clamped to 3.
        start_pos = transform.position + new Vector3(0, Mathf.Clamp(1 + count * 0.25f, 1, 3), 0);
        GetComponent<TextMesh>().text = "+" + count;
    }

    void Update () {        
            life = Mathf.Clamp01(life - Time.unscaledDeltaTime);
        // Scale stays at 1 until life drops below 0.1, then shrinks to 0 over the last tenth of a
        // second.
        float scale = Mathf.Clamp01(life * 10);
        transform.localScale = new Vector3(scale, scale, scale);
            if (life == 0)
            {
                Destroy(gameObject);
            }
            transform.eulerAngles =new Vector3(35, _S.cam_root.transform.eulerAngles.y+90, 0);
            transform.position = Vector3.Lerp(transform.position, start_pos, Time.unscaledDeltaTime * 5);        
	}
}
