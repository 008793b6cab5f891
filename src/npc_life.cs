/*
 * Holds a life value, starting at 1, and an internal death velocity.
 */
using UnityEngine;

public class npc_life : MonoBehaviour
{

    public float life = 1f;
    internal Vector3 death_vel;

}
