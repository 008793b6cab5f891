/*
 * A tapped row finds its own index among its siblings and makes that language current. It then
 * tells the list to hold drag-based selection for half a second while it scrolls.
 */
using UnityEngine;

public class NUI_lang_select_this : MonoBehaviour 
{
	public void select_this()
	{
		int to_select = 0;
		for (int i = 0; i < transform.parent.childCount; i++)
		{
			if (transform.parent.GetChild(i).gameObject == gameObject)
			{
				to_select = i;
				

				break;
			}
		}
		var lang = _S.NUI.lang.GetComponent<NUI_lang>();
		if (_S.LOC.selected_lang != to_select)
		{
			int old = _S.LOC.selected_lang;

			_S.LOC.selected_lang = to_select;
			lang.Y_offset = Mathf.Clamp(_S.LOC.selected_lang - old, 1, -1);

			lang.select_hold = 0.5f;
		}
	}
}
