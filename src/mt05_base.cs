using UnityEngine;

/// <summary>
/// A car of the mt05 train: follows the car ahead (Tparent) in its lane z_coord; the head car
/// moves by its own speed, eased towards speed_need.
/// </summary>
public class mt05_base : MonoBehaviour {

	internal GameObject content;
	internal float part_length;
	internal Transform Tparent;
	internal float z_coord;
	internal float speed;
	internal float speed_need;

	void Update ()
	{
		if (Tparent)
		{
			// A hooked car keeps part_length behind the car ahead and rolls at its speed, so it
			// slows down smoothly once it is unhooked.
			transform.position = new Vector3(Tparent.position.x - part_length, transform.position.y, transform.position.z);
			speed = Tparent.GetComponent<mt05_base>().speed;
		}
		else
		{
			// The head eases to speed_need, so the halving on a hit and the 2.5 floor last a while.
			// speed is in the bike's units (5.5 + the gap to the hero), and a bike covers 0.9 of
			// its speed forward (bike.cs), so the head held at the hero's pace keeps the gap zero.
			speed = Mathf.Lerp(speed, speed_need, Time.deltaTime * 2);
			transform.position += new Vector3(speed * 0.9f * Time.deltaTime, 0, 0);
		}
		// The car slides into its lane; the train reads |z_coord - z| < 0.5 as settled.
		transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Lerp(transform.position.z, z_coord, Time.deltaTime * 2));
	}
}
