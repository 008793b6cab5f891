using UnityEngine;

/// <summary>
/// The results screen's labels and flags. progress_bar drives them while it fills the bar; this
/// resets them each time the screen opens.
/// </summary>
public class NUI_dead_screen : MonoBehaviour {
	public NUI_elements zone_progressor;	// carries the zone_progressor slider too
	public NUI_elements progress_lbl;
	public NUI_elements nopopup;
	public NUI_elements crown_lbl;
	public NUI_elements b_life_lbl;			// "start with life" bonus
	public NUI_elements b_race_lbl;			// "start from race" bonus
	public NUI_elements wheel_lbl;			// wheel of fortune bonus
	public int new_skins;					// level-ups on this screen
	public bool wheel_of_F;					// this run earns a wheel spin

	/// <summary>
	/// The bonus labels start hidden and inactive, since progress_bar shows each once when it finds
	/// it inactive. The zone slider, its bar and the info labels are opened: progress_bar fills
	/// only after the slider has run. The wheel spin comes with the roulette upgrade outside the
	/// tutorial, as leave_tavern_go opens the wheel.
	/// </summary>
	void OnEnable () {
		if (!_S.PL) return;
		new_skins = 0;
		wheel_of_F = _S.PL.upgrades.roulette && _S.PL.help.main_game;

		hide(b_life_lbl);
		hide(b_race_lbl);
		hide(wheel_lbl);

		show(zone_progressor);
		show(zone_progressor.GetComponent<zone_progressor>().pb_NUIE);
		show(progress_lbl);
		show(nopopup);
		show(crown_lbl);
	}

	void hide(NUI_elements E) {
		E.status = NUI_elements._element_status.off;
		E.phase = 0;
		E.gameObject.active = false;
	}

	void show(NUI_elements E) {
		E.gameObject.active = true;
		E.status = NUI_elements._element_status.on;
	}
}
