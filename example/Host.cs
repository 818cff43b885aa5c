/*
 * Reads commands one line at a time from standard input and applies each to the world that Engine
 * holds: loading a scene, reading or writing a field, calling a method, moving the pointer or an
 * object, adding a component, running frames or printing the object tree. Run splits a line into
 * words, and Command dispatches on the first word. Any exception is unwrapped and printed as an
 * "Error:" line, so one bad line never ends the loop. Types are found by short name, and fields
 * and instance methods act on the first active object that carries a component of that type.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's host, in Unity's place: loads the scenes, runs the frames and passes the player's
/// taps and clicks on, one command a line on standard input (see README.md).
/// </summary>
public class Host
{
	/// <summary>
	/// Reset runs first because it empties the prefab and layer tables. The layer numbers declared
	/// here are what LayerMask.NameToLayer returns when the fight scene sets its fighters' layers.
	/// </summary>
	public Host ()
	{
		Engine.Reset ();
		Engine.DeclareLayer ("Player", 11);
		Engine.DeclareLayer ("Enemy", 13);
		Scenes.RegisterPrefabs ();
	}

	public static void Main ()
	{
		Host host = new Host ();
		string line;
		while ((line = Console.ReadLine ()) != null) host.Run (line);
	}

	public void Run (string line)
	{
		// Runs of spaces or tabs count as one separator, so a blank line gives no words and is
		// skipped.
		string[] words = line.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try {
			Command (words);
		} catch (Exception e) {
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// A missing argument, such as "load" alone, throws IndexOutOfRangeException and is
			// printed here like any other error.
			Console.WriteLine ("Error: " + e.Message);
		}
	}

	void Command (string[] words)
	{
		switch (words [0]) {
		case "load":
			// The scene is unloaded before its name is checked, so even an unknown name leaves
			// only the objects kept by DontDestroyOnLoad.
			Engine.UnloadScene ();
			if (words [1] == "boot") Scenes.Boot (words.Length > 2 ? words [2] : null);
			else if (words [1] == "versus") Scenes.Versus ();
			else if (words [1] == "fight") Scenes.Fight ();
			else throw new ArgumentException ("no scene " + words [1]);
			break;
		case "set": {
			FieldInfo field = Field (words [1]);
			// Words from the third on are rejoined with single spaces; when there are none, the
			// value is the empty string.
			string value = string.Join (" ", words, 2, words.Length - 2);
			field.SetValue (Target (field), Parse (value, field.FieldType));
			break;
		}
		case "get": {
			FieldInfo field = Field (words [1]);
			Console.WriteLine (Format (field.GetValue (Target (field))));
			break;
		}
		case "call":
			Call (words);
			// Destroy calls made by the method take effect now, even though no frame runs.
			Engine.EndFrame ();
			break;
		case "pointer":
			Input.mousePosition = new Vector3 (Number (words [1]), Number (words [2]), 0);
			break;
		case "move":
			Find (words [1]).transform.position = new Vector3 (Number (words [2]), Number (words [3]), Number (words [4]));
			break;
		case "add":
			Find (words [1]).AddComponent (FindType (words [2]));
			break;
		case "wait":
			Engine.Run (Number (words [1]));
			break;
		case "show":
			foreach (GameObject go in Engine.Objects)
				if (go.transform.parent == null) Show (go, "");
			break;
		default:
			throw new ArgumentException ("no command " + words [0]);
		}
	}

	void Call (string[] words)
	{
		string[] name = words [1].Split ('.');
		Type type = FindType (name [0]);
		object target = FindComponent (type);
		// The instance method is tried only when an active component of the type exists. Otherwise
		// a public static method of that name is used, and an instance method with no object gives
		// "no method".
		MethodInfo method = target == null ? null : type.GetMethod (name [1], BindingFlags.Public | BindingFlags.Instance);
		if (method == null) {
			target = null;
			method = type.GetMethod (name [1], BindingFlags.Public | BindingFlags.Static);
		}
		if (method == null) throw new ArgumentException ("no method " + words [1]);
		ParameterInfo[] parameters = method.GetParameters ();
		object[] args = new object[parameters.Length];
		// Each parameter takes the next word, parsed to the parameter's type; extra words are
		// ignored.
		for (int i = 0; i < args.Length; i++) args [i] = Parse (words [i + 2], parameters [i].ParameterType);
		object result = method.Invoke (target, args);
		if (method.ReturnType != typeof (void)) Console.WriteLine (Format (result));
	}

	static FieldInfo Field (string name)
	{
		string[] parts = name.Split ('.');
		FieldInfo field = FindType (parts [0]).GetField (parts [1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
		if (field == null) throw new ArgumentException ("no field " + name);
		return field;
	}

	static object Target (FieldInfo field)
	{
		if (field.IsStatic) return null;
		Component c = FindComponent (field.DeclaringType);
		if (c == null) throw new ArgumentException ("no " + field.DeclaringType.Name + " in the scene");
		return c;
	}

	// PlayerPrefs holds what only a purchase sets (ads removed), so the console doesn't reach it.
	static Type FindType (string name)
	{
		// The game's assembly is searched before the engine's, so a game type shadows an engine
		// type with the same short name.
		foreach (Assembly assembly in new[] { typeof (AdController).Assembly, typeof (GameObject).Assembly })
			foreach (Type type in assembly.GetTypes ())
				if (type.Name == name && type.IsPublic && type != typeof (PlayerPrefs)) return type;
		throw new ArgumentException ("no type " + name);
	}

	static Component FindComponent (Type type)
	{
		if (!typeof (Component).IsAssignableFrom (type)) return null;
		foreach (GameObject go in Engine.Objects) {
			Component c = go.GetComponent (type);
			if (c != null && go.activeInHierarchy) return c;
		}
		return null;
	}

	static GameObject Find (string name)
	{
		foreach (GameObject go in Engine.Objects) if (go.name == name) return go;
		throw new ArgumentException ("no object " + name);
	}

	static float Number (string text) { return float.Parse (text, CultureInfo.InvariantCulture); }

	static object Parse (string text, Type type)
	{
		// Splitting never yields an empty word, so the two quote characters typed alone give the
		// empty string.
		if (type == typeof (string)) return text == "\"\"" ? string.Empty : text;
		if (type.IsEnum) return Enum.Parse (type, text);
		return Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
	}

	static string Format (object value) { return value == null ? "null" : Convert.ToString (value, CultureInfo.InvariantCulture); }

	static void Show (GameObject go, string indent)
	{
		if (!go.activeSelf) return;
		string line = indent + go.name + (go.tag == "Untagged" ? "" : " [" + go.tag + "]");
		UILabel label = go.GetComponent<UILabel> ();
		if (label != null) line += " label \"" + label.text + "\"";
		UISprite sprite = go.GetComponent<UISprite> ();
		if (sprite != null) line += " sprite \"" + sprite.spriteName + "\"";
		UISlider slider = go.GetComponent<UISlider> ();
		if (slider != null) line += " slider " + Format (slider.value);
		Animator animator = go.GetComponent<Animator> ();
		if (animator != null) line += " animator " + animator;
		Animation animation = go.GetComponent<Animation> ();
		if (animation != null) line += " animation " + animation.clip;
		Console.WriteLine (line);
		for (int i = 0; i < go.transform.childCount; i++) Show (go.transform.GetChild (i).gameObject, indent + "  ");
	}
}
