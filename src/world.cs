/*
 * Three components: reflect_color and set_material copy a material from _S.LVLS onto the object's
 * MeshRenderer in Start and then remove themselves, while cor_value writes its value to the global
 * shader float global_x every frame.
 */
using UnityEngine;


public class reflect_color : MonoBehaviour
{

	void  Start ()
	{
		transform.GetComponent<MeshRenderer>().material = _S.LVLS.reflect_material;
	 	// Removes only this component; the material stays assigned.
	 	Destroy(this);
	} // startE
} // class_end

public class set_material : MonoBehaviour
{
	public enum _type { ground, border, decal, water, turn, wall, water_back }
	public _type _set;

	void  Start ()
	{
	// Each of the seven enum values maps to one _S.LVLS material.
	if(_set == _type.ground){
		transform.GetComponent<MeshRenderer>().material = _S.LVLS.ground_material;
	}
	if(_set == _type.border){
		transform.GetComponent<MeshRenderer>().material = _S.LVLS.border_material; // was use decal
	}			
	if(_set == _type.water){
		transform.GetComponent<MeshRenderer>().material = _S.LVLS.water_decal_material;  // was use decal
	}		
	if(_set == _type.wall){
		transform.GetComponent<MeshRenderer>().material = _S.LVLS.walls_material;
	}		
	if(_set == _type.decal){
		transform.GetComponent<MeshRenderer>().material = _S.LVLS.ground_decal_material;
	}
	if(_set == _type.turn){
		transform.GetComponent<MeshRenderer>().material = _S.LVLS.turn_road_material;
	}		
	if(_set == _type.water_back){
		transform.GetComponent<MeshRenderer>().material = _S.LVLS.water_back_material;
	}		
	 Destroy(this);

	} // startE
} // class_end


public class cor_value : MonoBehaviour {
	public SkinnedMeshRenderer SMR;
	public float value;
	// Use this for initialization
	void Start () {
	SMR = gameObject.GetComponent<SkinnedMeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
	 // The property is global, so with several instances the last to update in a frame wins.
	 Shader.SetGlobalFloat ("global_x", value); 
	}
}
