/*
 * Each frame stretches the arrow's x scale from the first menu element's phase, using one curve
 * while that element is off and another otherwise.
 */
using UnityEngine;

public class NUI_in_out_arrow : MonoBehaviour 
{
	void Update () 
	{
		var first_element = _S.NUI.NUI_GO.transform.GetChild(0).GetComponent<NUI_elements>();

		var cof = first_element.phase;

		if (first_element.status == NUI_elements._element_status.off)
			transform.localScale = new Vector3(2*quavevan.Berp03(cof) - 1, 1,1);
		else 
			transform.localScale = new Vector3(1-2*quavevan.Berp01(cof), 1,1);



	}
}
