using UnityEngine;

/// <summary>
/// The fuel ("gas") switch, the popup counters the menu reads before a rating prompt, and the
/// Purchaser. Its object, _gas_system, stays active even with the system off, because
/// clear_all_saves finds it by name.
/// </summary>
public class gas_system : MonoBehaviour {
	public bool gas_enable;
	// With isC4Mod the menu offers a rating only while 0 < popup_cur_queue < popup_show_queue.
	// No script in the project moves the counter; it is set in the scene or kept as it is.
	public int popup_cur_queue;
	public int popup_show_queue = 3;
	public Purchaser PR;
}
