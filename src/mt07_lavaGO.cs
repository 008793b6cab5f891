/*
 * Animates one lava strip: it sways in x on a random phase and speed, shifts back by offset when a
 * bomb sets hold_affect, and scrolls its texture with its world position.
 */
using UnityEngine;

public class mt07_lavaGO : MonoBehaviour {

    MeshRenderer MR;
    float phase;
    float speed = 1;
    internal float hold_affect;
    float offset;

	// Use this for initialization
	void Start ()
        {
        MR = transform.GetComponent<MeshRenderer>();

        phase = Random.Range(0.0f, 1.0f);

        speed = Random.Range(0.2f, 0.5f);
        }
	
	// Update is called once per frame
	void Update ()
        {
        if (offset < 0)
            {
            hold_affect = Mathf.Clamp(hold_affect + Time.deltaTime * 2.5f, -2, 1);
            }

        // Negative hold_affect drives offset down as far as −10. While offset is below zero,
        // hold_affect climbs 2.5 per second toward 1, so the strip returns to 0.
        offset = Mathf.Clamp(offset + hold_affect * Time.deltaTime * 2.5f, -10, 0);


        phase = Mathf.Repeat(phase + speed * Time.deltaTime, 1f);


        transform.localPosition = new Vector3(Mathf.Sin(phase * 360 * Mathf.Deg2Rad) * 0.35f + Mathf.Abs(transform.localPosition.z * 0.1f) + offset, 0, transform.localPosition.z);

        Vector2 construct_offset = new Vector2(Mathf.Repeat(-transform.position.z, 5), Mathf.Repeat(transform.position.x, 5)) * 0.2f;

        MR.material.SetTextureOffset("_MainTex", construct_offset);
        }
}
