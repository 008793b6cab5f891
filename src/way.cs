/*
 * Holds a passable flag, true by default, and two internal integers, bordL and bordR.
 */
using UnityEngine;

public class way : MonoBehaviour {

	internal int bordL,bordR;
	public bool passable = true;

}
