using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// The start. It does the engine's part and no more: it loads a scene, runs the frame loop and
/// delivers the typed events that it reads from standard input, one a line.
/// </summary>
public static class Host {

	/// <summary>
	/// Every Engine.Frame gets this same step, so "frames 30" passes it thirty times, half a second
	/// in all.
	/// </summary>
	const float frameTime = 1f / 60f;
	/// <summary>
	/// Non-public members are included so that private messages such as Start and private
	/// [SerializeField] fields can be reached.
	/// </summary>
	const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

	public static void Main (string[] args) {
		Load(args.Length > 0 ? args[0] : "Rich_Area");
		string line;
		while((line = Console.ReadLine()) != null) {
			Do(line);
		}
	}

	public static void Load (string scene) {
		Scenes.Register();
		SceneManager.LoadScene(scene);
		Engine.Frame(frameTime);
	}

	public static void Do (string line) {
		// Words are split on spaces with empty ones dropped, so no name or value can hold a space.
		// Vectors are written as "0,45,0".
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch(w.Length == 0 ? "" : w[0]) {
				case "": break;
				case "frames":
					// A count of zero or less runs no frame. A missing count fails and is reported
					// below.
					for(int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(frameTime);
					break;
				case "press": CrossPlatformInputManager.SetButtonDown(w[1]); break;
				case "release": CrossPlatformInputManager.SetButtonUp(w[1]); break;
				case "touch":
					// Only one finger is down at a time: a new touch replaces the last one.
					Input.touches.Clear();
					Input.touches.Add(new Touch { position = new Vector2(float.Parse(w[1], invariant), 0f), deltaPosition = new Vector2(float.Parse(w[2], invariant), 0f) });
					break;
				case "untouch": Input.touches.Clear(); break;
				case "show":
					if(w.Length > 1) Show(Find(w[1]), "");
					else ShowScene();
					break;
				case "set": Set(Find(w[1]), w[2], w[3]); break;
				// Any other line is "object method args...", for example "WeaponPanel OnSelect 2".
				default: Call(Find(w[0]), w[1], w.Skip(2).ToArray()); break;
			}
		}
		catch(Exception e) {
			// A failing line is reported and reading goes on. Invoke wraps what the called method
			// throws, so the inner message is shown.
			Console.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
	}

	/// <summary>Any object of the scene by name, inactive ones and prefabs too, as the Inspector sees them.</summary>
	static GameObject Find (string name) {
		// Names need not be unique. The Garage has two "Price" objects, and the first one in
		// Engine.objects wins.
		return Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new Exception("no object named " + name);
	}

	static IEnumerable<object> Targets (GameObject go) {
		// The GameObject comes first, so Set finds its own members before any component's.
		return new object[] { go }.Concat(go.GetComponents<Component>());
	}

	/// <summary>A button click or an engine message to the object's scripts, or a call of the GameObject's own (SetActive).</summary>
	static void Call (GameObject go, string method, string[] args) {
		// The method is chosen by name and argument count only, from the first GameObject or
		// script that has one. Transform and other built-ins are skipped.
		var m = Targets(go).Where(t => t is GameObject || t is MonoBehaviour).Select(t => t.GetType().GetMethods(members).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length))
			.FirstOrDefault(x => x != null) ?? throw new Exception("no method " + method + " with " + args.Length + " arguments on " + go.name);
		var values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		// Only the argument types come from the match. SendMessage then runs the method on every
		// script of the object that has it.
		if(m.DeclaringType == typeof(GameObject)) m.Invoke(go, values);
		else go.SendMessage(method, values);
	}

	/// <summary>An Inspector edit of a field or property of the object or its components.</summary>
	static void Set (GameObject go, string member, string value) {
		foreach(var target in Targets(go)) {
			var field = target.GetType().GetField(member, members);
			var property = target.GetType().GetProperty(member, members);
			if(field != null) field.SetValue(target, Convert(value, field.FieldType));
			else if(property != null && property.CanWrite) property.SetValue(target, Convert(value, property.PropertyType));
			else continue;
			// This is reached only when a member was written. A read-only property falls through
			// to the next target.
			return;
		}
		throw new Exception("no member " + member + " on " + go.name);
	}

	static object Convert (string value, Type type) {
		if(type == typeof(GameObject)) return Find(value);
		// A component argument is the first one of that type on the named object, or null if it
		// has none.
		if(typeof(Component).IsAssignableFrom(type)) return Find(value).GetComponent(type);
		if(type != typeof(Vector3) && type != typeof(Vector2) && type != typeof(Color)) return System.Convert.ChangeType(value, type, invariant);
		var f = value.Split(',').Select(n => float.Parse(n, invariant)).ToArray();
		// A Color needs all four numbers, alpha included. Fewer numbers fail.
		if(type == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
		return type == typeof(Vector2) ? new Vector2(f[0], f[1]) : (object)new Vector3(f[0], f[1], f[2]);
	}

	static void Show (GameObject go, string indent) {
		Console.WriteLine(indent + go.name + " [" + go.tag + "] active=" + go.activeSelf + " position=" + go.transform.position + " rotation=" + go.transform.eulerAngles);
		// The Transform is skipped; it is always the first component, and position and rotation
		// are printed above.
		foreach(var c in go.GetComponents<Component>().Skip(1)) {
			var fields = c.GetType().GetFields(members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false));
			Console.WriteLine(indent + "  " + c.GetType().Name + (c is Behaviour b ? " enabled=" + b.enabled : "") + ": "
				+ string.Join(", ", fields.Select(f => f.Name + "=" + Format(f.GetValue(c)))));
		}
		foreach(Transform child in go.transform) {
			Show(child.gameObject, indent + "    ");
		}
	}

	static void ShowScene () {
		Console.WriteLine("scene " + Application.loadedLevelName);
		Console.WriteLine("fog " + RenderSettings.fogMode + " color=" + RenderSettings.fogColor + " density=" + Format(RenderSettings.fogDensity)
			+ " start=" + Format(RenderSettings.fogStartDistance) + " end=" + Format(RenderSettings.fogEndDistance));
		Console.WriteLine("saved prefs in " + Path.GetFullPath(PlayerPrefs.path) + ":");
		foreach(var line in File.Exists(PlayerPrefs.path) ? File.ReadAllLines(PlayerPrefs.path) : new string[0]) {
			Console.WriteLine("  " + line);
		}
	}

	static string Format (object value) {
		// This is checked before null so that a destroyed object also prints "null".
		if(value is UnityEngine.Object o) return o ? o.name : "null";
		if(value == null) return "null";
		// This comes before IEnumerable, because a string would otherwise print as a list of
		// chars.
		if(value is string) return "\"" + value + "\"";
		if(value is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
		return System.Convert.ToString(value, invariant);
	}
}
