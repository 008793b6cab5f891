// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject, AndroidJavaClass.
// Plain replacement so the game's scripts build and run without Unity: no Java runs. Each object records the calls
// made on it; an "android.content.Intent" keeps the action, type and extras it is given, "startActivity" prints the
// intent it would send, a "java.io.File" answers exists() from the file system, and "android.net.Uri" parse/fromFile
// give a Uri object that holds its text.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// A call made on the object: the method's name and its arguments.
		internal struct JavaCall
		{
			internal string method;
			internal object[] args;
		}

		// Android's values of the static fields the scripts read.
		static readonly Dictionary<string, string> constants = new Dictionary<string, string>
		{
			{ "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
			{ "android.content.Intent.EXTRA_STREAM", "android.intent.extra.STREAM" },
			{ "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
			{ "android.content.Intent.EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
			{ "android.content.Intent.EXTRA_TITLE", "android.intent.extra.TITLE" },
		};

		// Static fields holding objects (such as UnityPlayer.currentActivity): one object a field.
		static readonly Dictionary<string, AndroidJavaObject> staticObjects = new Dictionary<string, AndroidJavaObject>();

		internal readonly string className;
		internal readonly object[] ctorArgs;
		internal readonly List<JavaCall> calls = new List<JavaCall>();
		// What an Intent has been given, and the text of a Uri.
		internal string action, type, text;
		internal readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			ctorArgs = args;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object r = Invoke(methodName, args);
			return r is ReturnType t ? t : default(ReturnType);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			calls.Add(new JavaCall { method = methodName, args = args });
			object r = null;
			if (className == "android.net.Uri" && (methodName == "parse" || methodName == "fromFile") && args.Length == 1)
			{
				AndroidJavaObject uri = new AndroidJavaObject("android.net.Uri");
				AndroidJavaObject file = args[0] as AndroidJavaObject;
				uri.text = file != null ? "file://" + file.FilePath() : Convert.ToString(args[0]);
				r = uri;
			}
			return r is ReturnType t ? t : default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			string key = className + "." + fieldName;
			object r;
			if (typeof(FieldType) == typeof(string))
			{
				string s;
				r = constants.TryGetValue(key, out s) ? s : key;
			}
			else if (typeof(FieldType) == typeof(AndroidJavaObject))
			{
				AndroidJavaObject o;
				if (!staticObjects.TryGetValue(key, out o))
				{
					o = new AndroidJavaObject(fieldName == "currentActivity" ? "android.app.Activity" : key);
					staticObjects[key] = o;
				}
				r = o;
			}
			else r = null;
			return r is FieldType t ? t : default(FieldType);
		}

		object Invoke(string methodName, object[] args)
		{
			calls.Add(new JavaCall { method = methodName, args = args });
			switch (methodName)
			{
				case "setAction":
					action = Convert.ToString(args[0]);
					return this;
				case "setType":
					type = Convert.ToString(args[0]);
					return this;
				case "putExtra":
					extras.Add(new KeyValuePair<string, object>(Convert.ToString(args[0]), args[1]));
					return this;
				case "exists":
					if (className != "java.io.File") return false;
					return File.Exists(FilePath()) || Directory.Exists(FilePath());
				case "startActivity":
					AndroidJavaObject intent = args.Length > 0 ? args[0] as AndroidJavaObject : null;
					if (intent != null) Console.WriteLine("startActivity: " + intent.Describe());
					return null;
				default:
					return null;
			}
		}

		string FilePath()
		{
			return ctorArgs.Length > 0 ? Convert.ToString(ctorArgs[0]) : "";
		}

		// The intent as it would be sent: action, type and extras.
		internal string Describe()
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, object> e in extras)
				parts.Add(e.Key + "=" + Show(e.Value));
			return "Intent { action=" + action + ", type=" + type + ", extras={" + string.Join(", ", parts) + "} }";
		}

		static string Show(object v)
		{
			AndroidJavaObject o = v as AndroidJavaObject;
			if (o == null) return Convert.ToString(v);
			return o.text ?? o.className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
