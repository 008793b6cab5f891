/*
 * Bobs a finger marker along one of two looping curves and shows a tap marker when the finger is
 * near its start height.
 */
using UnityEngine;

public class NUI_journal_special : MonoBehaviour 
{
	public bool drift;
	public bool old_drift;
	Vector3 fingerpos;
	public Transform finger;
	public GameObject tap;

	void Start ()
	{
		fingerpos = finger.localPosition;
	}
	void OnEnable ()
	{
		timer = 0;
		old_drift = drift;
	}
	internal float timer;
	public AnimationCurve finger_ride;
	public AnimationCurve finger_drift;

	public NUI_elements _this;

	void Update () 
	{
		// Toggling drift restarts the timer so the newly chosen curve plays from its beginning.
		if (old_drift != drift)
		{
			old_drift = drift;
			timer = 0;
		}
		float cof;

		if (!drift)
		{
			// The timer advances only while the element's phase is above 0.75 and wraps from 1
			// back to 0.
			if (_this.phase > 0.75f)
			timer = Mathf.Repeat(timer + Time.unscaledDeltaTime*0.5f, 1);
			cof = finger_ride.Evaluate(timer);
		}
		else
		{
			if (_this.phase > 0.75f)
			timer = Mathf.Repeat(timer + Time.unscaledDeltaTime*0.6f, 1);
			cof = finger_drift.Evaluate(timer);
		}
		finger.localPosition = fingerpos + new Vector3(0, cof,0)*20;
		// Curve values are scaled by 20, so the tap shows while the finger is under 2 units above
		// its Start position.
		if (cof < 0.1f)tap.active = true;
		else tap.active = false;
	}
}
