using UnityEngine;

/// <summary>
/// Script on the race tribune of mt04_race; supporters_glad is set once the crowd cheers, and the
/// supporters (its children) jump while it is.
/// </summary>
public class mt04_tribune : MonoBehaviour {

	internal bool supporters_glad;
	Vector3[] supporters_pos;

	void Start ()
	{
		supporters_pos = new Vector3[transform.childCount];
		for (int i = 0; i < supporters_pos.Length; i++)
		{
			supporters_pos[i] = transform.GetChild(i).localPosition;
		}
	}

	void OnEnable ()
	{
		// Each race starts with a quiet crowd.
		supporters_glad = false;
	}

	void Update ()
	{
		for (int i = 0; i < supporters_pos.Length; i++)
		{
			float jump = 0;
			// Every supporter jumps on its own beat.
			if (supporters_glad) jump = Mathf.Abs(Mathf.Sin(Time.time * 8 + i)) * 0.3f;
			transform.GetChild(i).localPosition = supporters_pos[i] + new Vector3(0, jump, 0);
		}
	}
}
