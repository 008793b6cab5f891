// The player's side of the game loop: one command a line from the input, frames at a fixed step,
// and what the screen shows printed on request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class runner {
	// Starts the game: the splash scene, which asks for the main scene through Application.LoadLevel.
	public static void start() {
		Host.OnLoadLevel = scene.load;
		scene.load("splash_screen");
	}

	// Runs the commands until the input ends, quit is read or the game quits.
	public static void run(TextReader input, TextWriter output) {
		string line;
		while (!Host.quitRequested && (line = input.ReadLine()) != null)
			if (!command(line, output)) break;
	}

	// One command; false for quit.
	public static bool command(string line, TextWriter output) {
		string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		string arg = w.Length > 1 ? w[1].Trim() : "";
		int n;
		switch (w[0]) {
		case "wait":
			Host.Frames(int.TryParse(arg, out n) ? n : 1);
			break;
		case "tap":
			Input.SetMouseButton(0, true);
			Host.Step();
			Button tap = find("player_action");
			if (tap) tap.Click();
			Input.SetMouseButton(0, false);
			Host.Step();
			break;
		case "hold":
			Input.SetMouseButton(0, true);
			Host.Frames(int.TryParse(arg, out n) ? n : 1);
			Input.SetMouseButton(0, false);
			Host.Step();
			break;
		case "key":
			KeyCode key;
			if (!Enum.TryParse(arg, true, out key)) { output.WriteLine("no key named " + arg); break; }
			Input.PressKey(key);
			Host.Step();
			break;
		case "press":
			Button b = find(arg);
			if (!b) { output.WriteLine(arg + " is not showing"); break; }
			output.WriteLine("> " + arg);
			b.Click();
			Host.Step();
			output.Write(screen());
			break;
		case "show":
			output.Write(screen());
			break;
		case "quit":
			return false;
		default:
			output.WriteLine("unknown command: " + line.Trim() + " (wait N, tap, hold N, key NAME, press NAME, show, quit)");
			break;
		}
		return true;
	}

	// The showing button named name, or showing that text.
	public static Button find(string name) {
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>()) {
			Text t = b.GetComponent<Text>();
			if ((b.name.Replace("(Clone)", "") == name || t && t.text == name) && showing(b)) return b;
		}
		return null;
	}

	static readonly FieldInfo phase_field = typeof(NUI_elements).GetField("phase", BindingFlags.Instance | BindingFlags.NonPublic);

	// A button can be pressed once every element holding it is on and a quarter open, as the
	// game's elements allow for their own buttons.
	static bool showing(Button b) {
		if (!b.gameObject.activeInHierarchy || !b.enabled || !b.interactable) return false;
		for (Transform t = b.transform; t != null; t = t.parent) {
			NUI_elements e = t.GetComponent<NUI_elements>();
			if (e && (e.status != NUI_elements._element_status.on || (float)phase_field.GetValue(e) <= 0.25f)) return false;
		}
		return true;
	}

	// What a player sees: the open elements with their texts and buttons, the mission and the zone.
	public static string screen() {
		StringBuilder s = new StringBuilder("-- screen --\n");
		GameObject ui = GameObject.Find("Canvas/NUI_Go");
		if (ui) foreach (Transform t in ui.transform) list(t, s);
		// the photo card is no element: listed while it shows, with its buttons
		if (_S.PC && _S.PC.P.show) {
			List<string> card = new List<string>();
			contents(_S.PC.P.photoT.parent, card, true);
			s.Append("photo card" + (_S.PC.P.opened ? " (open)" : "") + ": " + string.Join(" ", card) + "\n");
		}
		if (_S.LVLS) {
			string mission = "none";
			foreach (Transform m in _S.LVLS._missions.transform)
				if (m.gameObject.activeSelf) mission = m.name.Replace("(Clone)", "");
			s.Append("mission: " + mission + ", zone " + _S.PL.current_zone.decod() + "-" + _S.PL.current_zone_part.decod() + " (" + _S.LVLS.cur_zone_type + ")\n");
		}
		if (_S.PL && _S.PL.HeroBikeT) {
			Vector3 p = _S.PL.HeroBikeT.position;
			s.Append("hero bike at x=" + p.x.ToString("0.00") + " y=" + p.y.ToString("0.00") + " z=" + p.z.ToString("0.00") + "\n");
		}
		return s.ToString();
	}

	// Elements with their contents; outside any element, texts and the 3D models put on the screen
	// while playing (such as the shop's preview) on their own lines.
	static void list(Transform t, StringBuilder s, bool in_element = false) {
		if (!t.gameObject.activeInHierarchy) return;
		NUI_elements e = t.GetComponent<NUI_elements>();
		if (e && e.status == NUI_elements._element_status.on) {
			List<string> parts = new List<string>();
			contents(t, parts, true);
			s.Append(path(t) + (parts.Count > 0 ? ": " + string.Join(" ", parts) : "") + "\n");
		}
		if (e && e.status != NUI_elements._element_status.on) return;
		if (!e && !in_element) {
			Text text = t.GetComponent<Text>();
			if (text && text.text != "") s.Append(path(t) + ": " + label(text) + "\n");
			if (t.GetComponent<MeshRenderer>() && t.name.EndsWith("(Clone)")) s.Append(path(t).Replace("(Clone)", "") + " (model)\n");
		}
		foreach (Transform c in t) list(c, s, in_element || e);
	}

	// A text as shown: quoted, on one line, with its colour when not white.
	static string label(Text text) {
		Color c = text.color;
		string colour = c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : "(#" + hex(c) + ")";
		return "\"" + text.text.Replace("\n", " ") + "\"" + colour;
	}

	static string hex(Color c) {
		return ((int)Math.Round(c.r * 255)).ToString("X2") + ((int)Math.Round(c.g * 255)).ToString("X2") + ((int)Math.Round(c.b * 255)).ToString("X2") + ((int)Math.Round(c.a * 255)).ToString("X2");
	}

	// Texts and buttons of an element, without those of elements inside it.
	static void contents(Transform t, List<string> parts, bool top) {
		if (!t.gameObject.activeInHierarchy || !top && t.GetComponent<NUI_elements>()) return;
		Text text = t.GetComponent<Text>();
		if (text && text.text != "") parts.Add(label(text));
		else if (t.GetComponent<Button>()) parts.Add("[" + t.name + "]");
		foreach (Transform c in t) contents(c, parts, false);
	}

	static string path(Transform t) {
		string p = t.name;
		for (Transform q = t.parent; q != null && q.name != "NUI_Go"; q = q.parent) p = q.name + "/" + p;
		return p;
	}
}
