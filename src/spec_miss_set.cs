/*
 * Inspector data only: a crown requirement and a name string.
 */
using UnityEngine;

public class spec_miss_set : MonoBehaviour
{
    public int need_crowns;
	public string name = "NONE";
} // class_end
