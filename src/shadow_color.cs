/*
 * Tints the object's mesh shadow color from the current zone's ground theme, scaled in alpha by
 * alphacof. It registers itself with the level list so the tint can be reapplied later through
 * set_color.
 */
using UnityEngine;

public class shadow_color : MonoBehaviour 
{

	void Start ()
	{
		_S.LVLS._shadow_color.Add(this);

		set_color();
	}
	public float alphacof = 1;
	public void set_color()
	{
		if (GetComponent<MeshRenderer>())GetComponent<MeshRenderer>().material.SetColor("_TintColor", _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].shadow_color*new Color(1,1,1,alphacof));
		if (GetComponent<SkinnedMeshRenderer>())GetComponent<SkinnedMeshRenderer>().material.SetColor("_TintColor", _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].shadow_color*new Color(1,1,1,alphacof));
	}
}
