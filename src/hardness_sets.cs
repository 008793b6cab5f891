/*
 * Holds inspector-set difficulty data: one curve per wall-count entry, an overall hardness
 * multiplier, and an internal string temp_stat.
 */
using UnityEngine;

using Object = UnityEngine.Object;

public class hardness_sets : MonoBehaviour {
	
	internal string temp_stat;
	//walls
	[Tooltip("коэффицент, от которого зависит прирост количества стен. 1f - пропорционально кол-ву корон")]
	public AnimationCurve[] walls_count;
	[Tooltip("коэффицент, от которого зависит прирост Общей сложности. 1f - пропорционально кол-ву корон")]
	public float hardness_greater = 1;
}
