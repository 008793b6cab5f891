/*
 * Inspector data for a ground segment: its kind, settings used only for turn and air kinds, meteor
 * and oil rates, a wall range, and switches for ground, decals, borders, walls and airboxes. The
 * class only holds values; its Start and Update are empty.
 */
using UnityEngine;

public class ground_new : MonoBehaviour {

	public enum GR_type{standart, turn, air, trick}
	public GR_type ground_type;
	
	/// <summary>
	/// walls_to and walls_from are both limited to the range -15 to 0 in the inspector.
	/// </summary>
	[Range(-15, 0)]
	public int walls_to = 0;

	public enum turn_to{left, right, cross}
	[Header("only for TURN type!")]
	public	turn_to turn_type = turn_to.left;
	
	[Tooltip("0 - no meteors, 1 - very often")]
	public float meteor_speed;
	
	public float oil_speed;

	public enum air_type{takeoff, in_air, landing, angar_start}
	[Header("only for AIR type!")]
	public	air_type _fly_type = air_type.takeoff;

	// Use this for initialization
void Start () {
	
	}
	
	// Update is called once per frame
void Update () {
	
	}
	public bool ground_enable = true;
	public bool ground_decals = true;
	[Header("borders")]
	public bool enable_borders = true;
	[Header("walls settings")]
	public bool walls_enable = true;
	[Range(-15, 0)]
	public int walls_from = -15;
	[Header("special")]
	public bool enable_airbox = true;
}
