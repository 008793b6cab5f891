/*
 * Flies off on its own once it has no parent, with a randomized speed and lifetime, then spawns a
 * bang and destroys itself. While still parented it only keeps its first child hidden.
 */
using UnityEngine;

public class mt09_eyes : MonoBehaviour {

    private Vector3 velocity = new Vector3(5f, 0f, 0f);
    private float life = 1f;
    /// <summary>
    /// Sign of the sideways drift: z velocity is side*0.5.
    /// </summary>
    public float side = 1f;
	// Use this for initialization
	private void Start () {
        life = Random.Range(0.5f, 1.5f);
        velocity = new Vector3(Random.Range(3f, 5f), 0.5f, side*0.5f);
        this.transform.GetChild(0).gameObject.active = false;
    }
	
	// Update is called once per frame
    private void Update()
    {
        // Nothing moves until it is unparented; until then the child stays hidden.
        if (!this.transform.parent)
        {
            this.transform.GetChild(0).gameObject.active = true;
            this.transform.position += velocity * Time.deltaTime * 5f;
            // Roll follows the x position, 30 degrees per unit travelled.
            this.transform.eulerAngles = new Vector3(0f, 90f, this.transform.position.x*30f);
            life -= Time.deltaTime;
            if (life < 0f)
            {
                // Bang is placed 2 units ahead in x of the final position.
                _S.POOL.add_bang(this.transform.position + new Vector3(2f, 0f, 0f), true);
                Destroy(this.gameObject);
            }
        }
    }
}
