/*
 * Animates a dropped object for one second: it drifts 3 units per second along x, takes height,
 * scale and spin from three curves, then destroys itself.
 */
using UnityEngine;

public class droped_gun : MonoBehaviour
{
    Vector3 start_pos;
    public AnimationCurve Yspeed;
    public AnimationCurve scale;
    public AnimationCurve rotate;
    float life;

    // Use this for initialization
    void Start()
    {
        start_pos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        life += Time.deltaTime;
        // Destroy takes effect at the end of the frame, so the transform updates below still run
        // once more.
        if(life > 1f) { Destroy(gameObject); }

        transform.position = start_pos + new Vector3(life * 3f, Yspeed.Evaluate(life), 0f);
        transform.localScale = new Vector3(scale.Evaluate(life), scale.Evaluate(life), scale.Evaluate(life));
        transform.Rotate(new Vector3(rotate.Evaluate(life), rotate.Evaluate(life) * 0.5f, 0f) * Time.deltaTime * 60f);
    }
}
