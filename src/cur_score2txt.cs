using UnityEngine;
using UnityEngine.UI;

public class cur_score2txt : MonoBehaviour {
    Text T;
    NUI_elements El;
    int old_score;
	// Use this for initialization
	void Start () {
        T = transform.GetComponent<Text>();
        El = transform.GetComponent<NUI_elements>();
    }
	
	// Update is called once per frame
	void Update () {
        int cScore = _S.PL.current_score;
		// Text and the press animation update only when the stored score changes, and the shown
		// value is decoded through quavevan.decod. old_score starts at 0, so a stored 0 leaves the
		// text as it is.
		if (old_score!=cScore)
        {
            T.text = quavevan.decod(cScore).ToString();
            El.press_this();
        }
        old_score = cScore;
	}
}
