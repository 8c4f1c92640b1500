// Stand-in of a player's touches and of looking at the screen, as typed commands, for running the game here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Internal;
using UnityEngine.UI;

public static class Commands
{
	// Runs one command line (echoed as "> line"): call, click, tap, drag, wait, screen, pause, resume, quit.
	public static void Run(string _line)
	{
		if (string.IsNullOrWhiteSpace(_line))
			return;
		Console.WriteLine("> " + _line);
		List<string> words = Split(_line);
		string command = words[0];
		List<string> args = words.Skip(1).ToList();
		try
		{
			switch (command)
			{
				case "call":
					if (args.Count < 1 || !args[0].Contains("."))
						throw new ArgumentException("usage: call Type.Method [args]");
					Call(args[0], args.Skip(1).ToList());
					break;
				case "click":
					Click(Arg(args, 0, "usage: click Name [N]"), args.Count > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 1);
					break;
				case "tap":
					Tap(Arg(args, 0, "usage: tap Name"));
					break;
				case "drag":
					Drag(ParseFloat(Arg(args, 0, "usage: drag DX DY")), ParseFloat(Arg(args, 1, "usage: drag DX DY")));
					break;
				case "wait":
					PlayerLoop.RunFor(ParseFloat(Arg(args, 0, "usage: wait S")));
					break;
				case "screen":
					foreach (string line in Screen())
						Console.WriteLine(line);
					break;
				case "pause":
					Engine.SendMessageToAll("OnApplicationPause", true);
					Engine.SendMessageToAll("OnApplicationFocus", false);
					break;
				case "resume":
					Engine.SendMessageToAll("OnApplicationPause", false);
					Engine.SendMessageToAll("OnApplicationFocus", true);
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Console.WriteLine("! unknown command: " + command);
					break;
			}
		}
		catch (TargetInvocationException e)
		{
			Engine.LogException(e.InnerException);
		}
		catch (FormatException e)
		{
			Console.WriteLine("! " + e.Message);
		}
		catch (ArgumentException e)
		{
			Console.WriteLine("! " + e.Message);
		}
	}

	// The active Texts (with their text) and Buttons (with their image's sprite), in hierarchy order, then where the main camera looks.
	public static List<string> Screen()
	{
		List<string> lines = new List<string>();
		foreach (GameObject go in ActiveObjects())
		{
			foreach (Text text in go.GetComponents<Text>())
				if (text.isActiveAndEnabled)
					lines.Add("Text  " + PathOf(go) + ": " + text.text.Replace("\r", "").Replace("\n", " | "));
			foreach (Button button in go.GetComponents<Button>())
				if (button.isActiveAndEnabled)
					lines.Add("Button " + PathOf(go) + (button.interactable ? "" : " (disabled)")
						+ (button.image != null && button.image.sprite != null ? " sprite " + button.image.sprite.name : ""));
		}
		Camera camera = Camera.main;
		if (camera != null)
			lines.Add(string.Format(CultureInfo.InvariantCulture, "Camera {0}: {1:0.00}, {2:0.00}", PathOf(camera.gameObject), camera.transform.position.x, camera.transform.position.y));
		return lines;
	}

	// Invokes onClick of the N-th active Button (as `screen` lists them) whose object has that name or path end.
	public static void Click(string _name, int _n)
	{
		Button[] buttons = ActiveObjects().Where(go => Matches(go, _name)).SelectMany(go => go.GetComponents<Button>()).Where(b => b.isActiveAndEnabled).ToArray();
		if (_n < 1 || _n > buttons.Length)
		{
			Console.WriteLine("! no active button " + _name + (_n > 1 ? " number " + _n : ""));
			return;
		}
		Button button = buttons[_n - 1];
		if (!button.interactable)
		{
			Console.WriteLine("! button " + PathOf(button.gameObject) + " is disabled");
			return;
		}
		// Unlike a real click, which Unity's EventSystem delivers by raycast to
		// Button.OnPointerClick, this invokes onClick directly, so an object lying over the button
		// does not block it and no pointer events reach the button.
		Guard(() => button.onClick.Invoke());
	}

	// Pointer down, then up, on the EventTrigger entries of the first active object of that name or path end.
	public static void Tap(string _name)
	{
		GameObject target = ActiveObjects().FirstOrDefault(go => Matches(go, _name) && go.GetComponents<EventTrigger>().Any(t => t.isActiveAndEnabled));
		if (target == null)
		{
			Console.WriteLine("! no active object " + _name + " with an EventTrigger");
			return;
		}
		foreach (EventTriggerType type in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp })
		{
			// This event data keeps its default position of zero and no pressed object, unlike the
			// data Unity's EventSystem fills in for a real press.
			PointerEventData data = new PointerEventData(EventSystem.current);
			foreach (EventTrigger trigger in target.GetComponents<EventTrigger>())
				foreach (EventTrigger.Entry entry in trigger.triggers.ToArray())
					if (entry.eventID == type)
						Guard(() => entry.callback.Invoke(data));
		}
	}

	// A one-finger touch from the screen centre: Began, moves over several frames summing to (DX, DY), Ended.
	public static void Drag(float _dx, float _dy)
	{
		const int moves = 6;
		Vector2 position = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		Vector2 step = new Vector2(_dx / moves, _dy / moves);
		// Each touch set here serves the input of the frames stepped until the next call. The
		// final call with no touches leaves input empty after the drag.
		Engine.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = Vector2.zero, phase = TouchPhase.Began });
		PlayerLoop.Step();
		for (int i = 0; i < moves && !Engine.QuitRequested; i++)
		{
			position += step;
			Engine.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = step, phase = TouchPhase.Moved });
			PlayerLoop.Step();
		}
		Engine.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = Vector2.zero, phase = TouchPhase.Ended });
		PlayerLoop.Step();
		Engine.SetTouches();
	}

	// A public method of the first live component of the type (an active one first, else any in the scene),
	// with the arguments converted to its parameter types, as a button wired in the inspector calls it.
	public static void Call(string _typeAndMethod, List<string> _args)
	{
		int dot = _typeAndMethod.LastIndexOf('.');
		string typeName = _typeAndMethod.Substring(0, dot);
		string methodName = _typeAndMethod.Substring(dot + 1);
		Type type = FindType(typeName);
		if (type == null)
			throw new ArgumentException("no component type " + typeName);
		foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
		{
			ParameterInfo[] parameters = method.GetParameters();
			if (method.Name != methodName || parameters.Length != _args.Count || method.IsGenericMethodDefinition)
				continue;
			object[] values = new object[parameters.Length];
			bool converted = true;
			for (int i = 0; i < parameters.Length && converted; i++)
				converted = TryConvert(_args[i], parameters[i].ParameterType, out values[i]);
			if (!converted)
				continue;
			object target = null;
			if (!method.IsStatic)
			{
				target = FindComponent(type);
				if (target == null)
					throw new ArgumentException("no live " + type.Name + " in the scene");
			}
			object result = method.Invoke(target, values);
			if (method.ReturnType != typeof(void))
				Console.WriteLine("= " + (result == null ? "null" : result.ToString()));
			return;
		}
		throw new ArgumentException("no public method " + type.Name + "." + methodName + " taking " + _args.Count + " such argument(s)");
	}

	private static Component FindComponent(Type _type)
	{
		Component[] all = Resources.FindObjectsOfTypeAll(_type).OfType<Component>().Where(c => !Engine.IsTemplate(c.gameObject)).ToArray();
		return all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
	}

	private static Type FindType(string _name)
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types.Where(t => t != null).ToArray();
			}
			foreach (Type t in types)
				if ((t.FullName == _name || t.Name == _name) && typeof(Component).IsAssignableFrom(t))
					return t;
		}
		return null;
	}

	private static bool TryConvert(string _text, Type _type, out object _value)
	{
		_value = null;
		CultureInfo c = CultureInfo.InvariantCulture;
		if (_type == typeof(string)) { _value = _text; return true; }
		if (_type == typeof(int)) { int v; bool ok = int.TryParse(_text, NumberStyles.Integer, c, out v); _value = v; return ok; }
		if (_type == typeof(float)) { float v; bool ok = float.TryParse(_text, NumberStyles.Float, c, out v); _value = v; return ok; }
		if (_type == typeof(bool)) { bool v; bool ok = bool.TryParse(_text, out v); _value = v; return ok; }
		return false;
	}

	private static float ParseFloat(string _text)
	{
		return float.Parse(_text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	private static string Arg(List<string> _args, int _index, string _usage)
	{
		if (_index >= _args.Count)
			throw new ArgumentException(_usage);
		return _args[_index];
	}

	// Words split at spaces; "double quotes" keep a word with spaces.
	private static List<string> Split(string _line)
	{
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char ch in _line.Trim())
		{
			if (ch == '"') { quoted = !quoted; any = true; continue; }
			if (char.IsWhiteSpace(ch) && !quoted)
			{
				if (any) words.Add(word.ToString());
				word.Clear();
				any = false;
				continue;
			}
			word.Append(ch);
			any = true;
		}
		if (any) words.Add(word.ToString());
		return words;
	}

	private static void Guard(Action _action)
	{
		try
		{
			_action();
		}
		catch (Exception e)
		{
			Engine.LogException(e);
		}
	}

	// The active scene objects in hierarchy order.
	public static List<GameObject> ActiveObjects()
	{
		List<GameObject> result = new List<GameObject>();
		foreach (GameObject root in Engine.SceneRoots())
			Collect(root, result);
		return result;
	}

	private static void Collect(GameObject _go, List<GameObject> _result)
	{
		if (!_go.activeInHierarchy)
			return;
		_result.Add(_go);
		foreach (Transform child in _go.transform)
			Collect(child.gameObject, _result);
	}

	public static string PathOf(GameObject _go)
	{
		string path = _go.name;
		for (Transform t = _go.transform.parent; t != null; t = t.parent)
			path = t.gameObject.name + "/" + path;
		return path;
	}

	private static bool Matches(GameObject _go, string _name)
	{
		return _go.name == _name || PathOf(_go) == _name || PathOf(_go).EndsWith("/" + _name);
	}
}
