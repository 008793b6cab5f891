// Small builders for the scene code: objects, UI elements, buttons and blank assets.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class make {
	// A child of parent; created and parented before any component is added, so under an inactive
	// parent or a prefab its scripts wait.
	public static GameObject child(GameObject parent, string name, bool ui = false) {
		GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	public static GameObject child(GameObject parent, string name, Vector3 local_pos) {
		GameObject g = child(parent, name);
		g.transform.localPosition = local_pos;
		return g;
	}

	public static GameObject inactive(GameObject parent, string name, bool ui = false) {
		GameObject g = child(parent, name, ui);
		g.SetActive(false);
		return g;
	}

	public static T add<T>(GameObject parent, string name) where T : Component {
		return child(parent, name).AddComponent<T>();
	}

	public static Text text(GameObject parent, string name, string value = "") {
		Text t = child(parent, name, true).AddComponent<Text>();
		t.text = value;
		return t;
	}

	// A UI element that NUI_menu opens and closes.
	public static NUI_elements element(GameObject parent, string name) {
		return child(parent, name, true).AddComponent<NUI_elements>();
	}

	// An element whose child 0 is a label.
	public static NUI_elements label_element(GameObject parent, string name) {
		NUI_elements e = element(parent, name);
		text(e.gameObject, "text");
		return e;
	}

	// An element whose child 0 is a toggle icon (settings and pause switches).
	public static NUI_elements toggle_element(GameObject parent, string name) {
		NUI_elements e = element(parent, name);
		child(e.gameObject, "icon", true).AddComponent<Image>();
		return e;
	}

	// A button named after the handler its click calls.
	public static Button button(GameObject parent, string handler, UnityAction call) {
		GameObject g = child(parent, handler, true);
		g.AddComponent<Image>();
		Button b = g.AddComponent<Button>();
		b.onClick.AddListener(call);
		return b;
	}

	public static Material material(string name) {
		Material m = new Material(Shader.Find(name));
		m.name = name;
		return m;
	}

	public static MeshRenderer mesh(GameObject parent, string name, string material_name) {
		MeshRenderer r = child(parent, name).AddComponent<MeshRenderer>();
		r.sharedMaterial = material(material_name);
		return r;
	}

	public static Animation animation(GameObject g, params string[] clips) {
		Animation a = g.AddComponent<Animation>();
		foreach (string c in clips) a.AddClip(c, 1f, c == "stand" || c == "on_bike" || c == "on_bike_stay" || c == "run");
		return a;
	}

	public static AnimationCurve curve(float v0, float v1) {
		return AnimationCurve.EaseInOut(0, v0, 1, v1);
	}
}
