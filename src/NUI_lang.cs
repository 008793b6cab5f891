/*
 * Builds a vertical list with one row per language file and keeps the selected row centred by
 * driving the scroll rect's velocity. Each frame it compares the list position with the selected
 * row's target. It also changes the selection when the list is dragged more than half a row away,
 * and saves settings on each change.
 */
using UnityEngine;
using System.Collections.Generic;

public class NUI_lang : MonoBehaviour 
{
	internal float Y_offset;
	public Transform lang_points;
	public UnityEngine.UI.ScrollRect _SR;
	public NUI_elements accept_btn;
	float timer;
	public float select_hold;
	bool loaded;

	float skin_txt_size = 60f;

	void OnEnable()
	{
		if (_S.LVLS)
		{
			timer = 0;
			Y_offset = 0;
			load_lang();
			set_lang();
		}
	}
	void load_lang()
	{
		if (!loaded)
		{
			loaded = true;

			// Rows are spaced skin_txt_size apart around zero, e.g. with 3 languages startpos is
			// -60 and rows land at y = 60, 0, -60.
			float startpos = _S.LOC.all.Length * skin_txt_size * -0.5f + skin_txt_size*0.5f;
			float offset = 0;

			// The height covers the rows plus 650 units of extra room to scroll.
			lang_points.GetComponent<RectTransform>().sizeDelta = new Vector2(270, (_S.LOC.all.Length -1)*skin_txt_size + 50 + 600);

			_S.LOC.set_lang();
			int old_lang = _S.LOC.selected_lang;
			int i = 0;
			// Each language is made current in turn so its own "lang_full" name can be read, and
			// then the previous selection is restored.
			foreach(var a in _S.LOC.all)
			{
				var go = Instantiate(_S.IC.UI.lang_point, new Vector3(), Quaternion.identity) as GameObject;
				go.transform.parent = lang_points;
				go.transform.localEulerAngles = new Vector3();
				go.transform.localPosition = new Vector3(0,-startpos-offset,0);
				go.transform.localScale = new Vector3(1,1,1);

				_S.LOC.selected_lang = i;
				_S.LOC.set_lang();
				go.GetComponent<UnityEngine.UI.Text>().text = _S.LOC.find_string("lang_full");

				offset += skin_txt_size;
				i++;
			}
			_S.LOC.selected_lang = old_lang;
			_S.LOC.set_lang();
		}
	}

	void set_lang()
	{
		var t = new List<string>();
		t.Add("kiwi_set_lang");
		_S.NUI.call_plane_girl(t, NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);


		print("selected_lang "+_S.LOC.selected_lang);

		// This offset puts the selected row at the container's origin, e.g. with 3 rows, selecting
		// row 2 gives 120 - 90 + 30 = 60, which cancels that row's -60.
		var lang_go_pos = _S.LOC.selected_lang * skin_txt_size - lang_points.transform.childCount * skin_txt_size * 0.5f + skin_txt_size*0.5f;
		lang_points.transform.localPosition = new Vector3(0, lang_go_pos,0);
		
		reload_lang();
		print("end set journal **********************");
	}

	void reload_lang()
	{
		_S.AU.play(_S.AU.WOF.click);
		_S.SL.save_sets();
		print("selected_lang "+_S.LOC.selected_lang);
	}

	void Update () 
	{
			
		var lang_go_pos = _S.LOC.selected_lang * skin_txt_size - lang_points.transform.childCount * skin_txt_size * 0.5f + skin_txt_size*0.5f;

		var y = lang_points.localPosition.y;


		int i = _S.LOC.selected_lang;
		// While a tap-selected row is still scrolling into place, drag checks are held until the
		// hold runs out or the list is within half a row.
		if (select_hold > 0)
		{
			select_hold -= Time.unscaledDeltaTime;
			if (select_hold <=0 || Mathf.Abs(lang_go_pos - y)< skin_txt_size*0.5f)
			{
				select_hold = 0;
				reload_lang();
			}
		}
		if (select_hold == 0)
		{
			// Once free, dragging more than half a row past centre moves selection by one per
			// frame, up to the first or last row.
			if (y < lang_go_pos- skin_txt_size*0.5f && _S.LOC.selected_lang > 0) _S.LOC.selected_lang -= 1;
			if (y > lang_go_pos+ skin_txt_size*0.5f && _S.LOC.selected_lang < lang_points.childCount - 1) _S.LOC.selected_lang += 1;
		}
		// If the selection is unchanged, velocity pulls the list toward the target in proportion
		// to its distance (25 per unit). Otherwise the list stops and settings are saved.
		if (i == _S.LOC.selected_lang)
		{
			float diff = y - lang_go_pos;
			_SR.velocity = new Vector2(0, -diff)*25;
		}
		else 
		{
			Y_offset = i - _S.LOC.selected_lang;
			_SR.velocity = new Vector2();
			reload_lang();
		}
	}
}
