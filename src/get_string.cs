using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Fills the Text beside it from language IDs. It registers with _S.LOC, whose update_texts calls
/// GET again on a language change. An ID starting with "$" is shown as written, without the "$".
/// </summary>
public class get_string : MonoBehaviour {

	public List<string> ID = new List<string>();

	void Start () {
		register();
		GET();
	}

	void register() {
		if (_S.LOC && !_S.LOC.texts.Contains(this)) _S.LOC.texts.Add(this);
	}

	public void set_ID(List<string> ids) {
		ID = new List<string>(ids);
		register();
		GET();
	}

	/// <summary>
	/// Several IDs are joined with spaces.
	/// </summary>
	public void GET() {
		if (!_S.LOC) return;
		string txt = string.Empty;
		for (int i = 0; i < ID.Count; i++) {
			if (i > 0) txt += " ";
			if (ID[i].StartsWith("$")) {
				txt += ID[i].Substring(1);
			} else {
				txt += _S.LOC.find_string(ID[i]);
			}
		}
		GetComponent<Text>().text = txt;
	}
}
