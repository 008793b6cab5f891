using UnityEngine;

/// <summary>
/// Prefabs the scripts instantiate, grouped by use (_S.IC).
/// </summary>
public class instance_content : MonoBehaviour {

	[System.Serializable]
	public class _UI {
		public GameObject lang_point;	// language row: a Text on its root
		public GameObject skin_name;	// shop skin row: a Text and a get_string on its root
	}

	[System.Serializable]
	public class _transport {
		public GameObject bike;
		public GameObject boat;
		public GameObject plane;
	}

	[System.Serializable]
	public class _effects {
		public GameObject wheel_trail;
		public GameObject wing_trail;
	}

	[System.Serializable]
	public class _specials {
		public GameObject bike_reflect;
		public GameObject biker_reflect;
	}

	[System.Serializable]
	public class _weapon {
		public GameObject gun;
	}

	[System.Serializable]
	public class _train {
		public GameObject b_water;		// car bases (mt05_base, 5 children)
		public GameObject b_ground;
		public GameObject c_cabin;		// car contents: part_cabin, part_prison, part_tower, part_gaz, part_container
		public GameObject c_prizon;
		public GameObject c_tower;
		public GameObject c_gaz;
		public GameObject c_container;
	}

	public _UI UI = new _UI();
	public _transport transport = new _transport();
	public _effects effects = new _effects();
	public _specials specials = new _specials();
	public _weapon weapon = new _weapon();
	public _train train = new _train();
	public GameObject npc_phys_boll;
	public GameObject[] grounds;
}
