/*
 * Holds every language file as lines of "ID;text" and serves strings by ID from the selected file.
 * When selected_lang changes, it reloads the lines and calls GET on each registered text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class localization : MonoBehaviour 
{
	public List<get_string> texts = new List<get_string>();

	public TextAsset[] all;
	public int selected_lang;
	int old_selected_lang;
	internal Font font;
	
	internal string[] text;



	public Font schlange_font;
	[Header("Lable font")]
	public Font Lable_font;
	[Header("Info font")]
	public Font Info_font;
	public GameObject[] Info_font_go;


	void Awake ()
	{
		old_selected_lang = selected_lang;
		set_lang();
	}

	/// <summary>
	/// Any assignment to selected_lang is picked up here on the next frame, so callers only need to
	/// set the field.
	/// </summary>
	void Update () 
	{
		if (old_selected_lang != selected_lang)
		{
			old_selected_lang = selected_lang;
			set_lang();
			update_texts();
		}
	}

	public void update_texts()
	{
		// Null entries are removed first, so only live texts are refreshed.
		texts.RemoveAll(item => item == null);
		foreach(var a in texts)
			a.GET();
	}

	
	/// <summary>
	/// The first line whose ID matches ends the search, and "$" plus the ID is returned when no
	/// line matches or that line's text is empty.
	/// </summary>
	public string find_string(string ID)
	{
		string result = "$"+ID;
		foreach(var a in text)
		{
			var s = a.Split(";"[0]);
			if (s[0] == ID) 
			{
				if (s[0] == ID & s[1] != string.Empty) result = s[1];

				break;
			}
		}
		return result;
	}

	
	public void set_lang()
	{
		text = all[selected_lang].text.Split("\n"[0]);
	}

}
