using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game banner: zone number, checkpoint, race countdown and result, mission titles.
/// The panel's NUI_elements shows and hides it; it runs on unscaled time, so it also works while
/// the game is paused (the resume countdown).
/// </summary>
public class zone_lable : MonoBehaviour {

	public NUI_elements panel;
	public Text lable;
	public float show_time = 2.5f;
	float show_timer;	// seconds left on screen; infinity holds it until hide_panel

	/// <summary>
	/// While the timer runs the panel is kept on, so a menu's elements_close_all does not take it
	/// down; menus hide it with hide_panel.
	/// </summary>
	void Update () {
		if (show_timer > 0) {
			panel.status = NUI_elements._element_status.on;
			show_timer -= Time.unscaledDeltaTime;
			if (show_timer <= 0) {
				show_timer = 0;
				panel.status = NUI_elements._element_status.off;
			}
		}
	}

	void show(string txt, float time) {
		lable.text = txt;
		show_timer = time;
		panel.gameObject.active = true;
		panel.status = NUI_elements._element_status.on;
	}

	public void hide_panel() {
		show_timer = 0;
		panel.status = NUI_elements._element_status.off;
	}

	/// <summary>
	/// Countdown digit; 0 is the start signal.
	/// </summary>
	public void race_timer(int n) {
		if (n > 0) {
			show(n.ToString(), 1f);
			_S.AU.play(_S.AU.RACE.prepare_signal);
		} else {
			show(_S.LOC.find_string("race_go"), 1f);
			_S.AU.play(_S.AU.RACE.prepare_signal_last);
		}
	}

	// The race prompt on the menu that leads into a race; it stays until hide_panel.
	public void race_start() {
		show(_S.LOC.find_string("race_start"), float.PositiveInfinity);
	}

	public void race_final(bool win) {
		if (win) {
			show(_S.LOC.find_string("race_win"), show_time);
		} else {
			show(_S.LOC.find_string("race_lose"), show_time);
		}
	}

	// "zone-part", as on the main menu: zone 2 part 1 gives 2-1.
	public void print_zone_number() {
		show(quavevan.decod(_S.PL.current_zone) + "-" + quavevan.decod(_S.PL.current_zone_part), show_time);
	}

	public void print_check_point() {
		show(_S.LOC.find_string("check_point"), show_time);
		_S.AU.play(_S.AU.SPECIAL.CPflag);
	}

	public void print_train_lable() {
		show(_S.LOC.find_string("train_lable"), show_time);
	}

	public void print_duel_lable() {
		show(_S.LOC.find_string("duel_lable"), show_time);
	}

	// The king while crown upgrades remain (the general then carries a crown), as zone_progressor
	// names it.
	public void print_general_lable() {
		if (quavevan.decod(_S.PL.crown_count) < _S.PL.crown_UPG.Length - 1) {
			show(_S.LOC.find_string("king_lable"), show_time);
		} else {
			show(_S.LOC.find_string("general_lable"), show_time);
		}
	}

	public void print_plane_lable() {
		show(_S.LOC.find_string("plane_lable"), show_time);
	}
}
