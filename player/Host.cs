// The host: what the Unity player does around the game. It registers the scenes, loads scene 0,
// runs the frames and hands the user's commands to the game (clicks, keys, typing, sliders,
// touches, the application's pause, messages), and prints the scene as a tree, the plain stand-in
// for the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	const float FrameTime = 1f / 60f;

	// Between "app pause" and "app resume" the application is in the background: no frame runs.
	static bool appPaused;

	// Loads the start scene and runs frames until the menu scene is up.
	public static void Start()
	{
		Engine.Reset();
		appPaused = false;
		// Seeded from the clock, as Unity does, unless RANDOM_SEED fixes it.
		int seed;
		UnityEngine.Random.InitState(int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out seed) ? seed : Environment.TickCount);
		Scenes.Register();
		Engine.LoadScene(0);
		for (int i = 0; i < 600 && !Engine.QuitRequested && SceneManager.GetActiveScene().name != "menu"; i++)
			Engine.Frame(FrameTime);
		Engine.Frame(FrameTime);
		Engine.Frame(FrameTime);
	}

	// One input line; false once the program should end. An exception thrown by the game is
	// logged, as Unity logs one thrown in an event handler, and the program goes on.
	public static bool Do(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return !Engine.QuitRequested;
		if (appPaused && words[0] != "app" && words[0] != "show" && words[0] != "quit")
		{
			Console.WriteLine("host: the application is paused ('app resume' brings it back)");
			return true;
		}
		try
		{
			Command(words, line.Trim().Substring(words[0].Length).Trim());
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		if (!Engine.QuitRequested && !appPaused)
			Engine.Frame(FrameTime);
		return !Engine.QuitRequested;
	}

	static void Command(string[] words, string rest)
	{
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? x : float.NaN).ToArray();
		switch (words[0].ToLowerInvariant())
		{
			case "quit":
				// As the player's own quit: OnApplicationQuit, then the end.
				Application.Quit();
				break;
			case "wait":
				if (numbers.Length > 0 && !float.IsNaN(numbers[0]))
					Engine.Run(numbers[0]);
				else
					Console.WriteLine("host: wait SECONDS");
				break;
			case "click":
				Click(rest);
				break;
			case "type":
				Type(words.Length > 1 ? words[1] : "", words.Length > 2 ? rest.Substring(words[1].Length).Trim() : "");
				break;
			case "key":
				if (rest.ToLowerInvariant() == "escape")
					Engine.PressKey(KeyCode.Escape);
				else
					Console.WriteLine("host: only 'key escape' is known");
				break;
			case "send":
				Send(words);
				break;
			case "show":
				Console.Write(Show(rest.Length > 0 ? rest : null));
				break;
			case "slide":
				if (numbers.Length >= 2 && !float.IsNaN(numbers[numbers.Length - 1]))
					Slide(rest.Substring(0, rest.Length - words[words.Length - 1].Length).Trim(), numbers[numbers.Length - 1]);
				else
					Console.WriteLine("host: slide NAME VALUE");
				break;
			case "app":
				// The device's home button and the way back.
				if (words.Length == 2 && (words[1] == "pause" || words[1] == "resume"))
				{
					appPaused = words[1] == "pause";
					Engine.Broadcast("OnApplicationPause", appPaused);
					AMEvents.AMEvents.OnApplicationPause(appPaused);
				}
				else
					Console.WriteLine("host: app pause | app resume");
				break;
			case "drag":
				if (numbers.Length == 4 && !numbers.Any(float.IsNaN))
					Touches(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]), null);
				else
					Console.WriteLine("host: drag X Y DX DY");
				break;
			case "pinch":
				if (numbers.Length == 3 && !numbers.Any(float.IsNaN))
					Touches(new Vector2(numbers[0], numbers[1]), Vector2.zero, numbers[2]);
				else
					Console.WriteLine("host: pinch X Y DISTANCE");
				break;
			default:
				Console.WriteLine("host: unknown command '" + words[0] + "' (wait, click, type, slide, key, app, drag, pinch, send, show, quit)");
				break;
		}
	}

	// A finger from at moved by move over TouchFrames frames, then lifted; for a pinch a second
	// finger beside it moves away by distance (towards it when negative). In the units of the
	// objects' positions, as clicks are.
	const int TouchFrames = 10;

	static void Touches(Vector2 at, Vector2 move, float? distance)
	{
		float start = distance.HasValue ? Mathf.Max(1f, 1f - distance.Value) : 0f;
		for (int i = 0; i <= TouchFrames + 1; i++)
		{
			int k = Mathf.Min(i, TouchFrames);
			bool moving = i > 0 && i <= TouchFrames;
			TouchPhase phase = i == 0 ? TouchPhase.Began : moving ? TouchPhase.Moved : TouchPhase.Ended;
			Touch first = new Touch { position = at + move * k / TouchFrames, deltaPosition = moving ? move / TouchFrames : Vector2.zero, deltaTime = FrameTime, phase = phase };
			if (distance.HasValue)
			{
				Vector2 spread = new Vector2(distance.Value / TouchFrames, 0f);
				Touch second = new Touch { position = at + new Vector2(start, 0f) + spread * k, deltaPosition = moving ? spread : Vector2.zero, deltaTime = FrameTime, phase = phase };
				Engine.SetTouches(first, second);
			}
			else
				Engine.SetTouches(first);
			Engine.Frame(FrameTime);
		}
	}

	// Sets a uGUI or NGUI slider's value as a drag does: its change callbacks run.
	static void Slide(string name, float value)
	{
		GameObject go = Need(name);
		if (go == null)
			return;
		Slider slider = go.GetComponent<Slider>();
		UIProgressBar bar = go.GetComponent<UIProgressBar>();
		if (slider != null)
			slider.value = value;
		else if (bar != null)
			bar.value = value;
		else
			Console.WriteLine("host: '" + name + "' has no slider");
	}

	// The first active object with that name, or whose path ends with "a/b/c"; "NAME#N" is the
	// N-th of them.
	public static GameObject Find(string nameOrPath)
	{
		int hash = nameOrPath.LastIndexOf('#'), n;
		if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out n) && n > 0)
			nameOrPath = nameOrPath.Substring(0, hash);
		else
			n = 1;
		string[] path = nameOrPath.Split('/');
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject root in Engine.Roots)
			Search(root.transform, nameOrPath, path, found, n);
		return found.Count >= n ? found[n - 1] : null;
	}

	static void Search(Transform t, string name, string[] path, List<GameObject> found, int n)
	{
		if (found.Count >= n || t == null || !t.gameObject.activeInHierarchy)
			return;
		if (t.name == name || EndsWith(t, path))
			found.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
			Search(t.GetChild(i), name, path, found, n);
	}

	static bool EndsWith(Transform t, string[] path)
	{
		for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != path[i])
				return false;
		return true;
	}

	static GameObject Need(string name)
	{
		GameObject go = Find(name);
		if (go == null)
			Console.WriteLine("host: no active object '" + name + "'");
		return go;
	}

	// A Button's onClick; else the NGUI click message; else the pointer handlers at its centre.
	static void Click(string name)
	{
		GameObject go = Need(name);
		if (go == null)
			return;
		// The press comes a frame before the click, as a finger's down and up do.
		Vector3 centre = go.transform.position;
		Engine.ClickMouse();
		Engine.Frame(FrameTime);
		if (!go.activeInHierarchy)
			return;
		Button button = go.GetComponent<Button>();
		if (button != null)
		{
			if (button.enabled && button.interactable)
				button.onClick.Invoke();
			else
				Console.WriteLine("host: '" + name + "' is not interactable");
			return;
		}
		Component[] components = go.GetComponents<Component>();
		if (components.Any(c => c != null && Method(c.GetType(), "OnClick", 0) != null))
		{
			go.SendMessage("OnClick");
			return;
		}
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = new Vector2(centre.x, centre.y);
		bool handled = false;
		foreach (IPointerDownHandler down in components.OfType<IPointerDownHandler>().ToArray())
		{
			down.OnPointerDown(pointer);
			handled = true;
		}
		foreach (IPointerClickHandler click in components.OfType<IPointerClickHandler>().ToArray())
		{
			click.OnPointerClick(pointer);
			handled = true;
		}
		if (!handled)
			Console.WriteLine("host: '" + name + "' has nothing to click");
	}

	// Sets the text of the InputField on that object and ends its edit (or picks a popup list's item).
	static void Type(string name, string text)
	{
		GameObject go = Need(name);
		if (go == null)
			return;
		InputField field = go.GetComponentInChildren<InputField>();
		UIPopupList list = go.GetComponent<UIPopupList>();
		if (field == null && list != null)
		{
			// An NGUI popup list: the item with that text is picked.
			if (list.items.Contains(text))
				list.value = text;
			else
				Console.WriteLine("host: '" + name + "' lists " + string.Join(", ", list.items));
			return;
		}
		if (field == null)
		{
			Console.WriteLine("host: '" + name + "' has no InputField");
			return;
		}
		field.text = text;
		field.onEndEdit.Invoke(field.text);
	}

	// send NAME METHOD [ARG]: NAME may hold spaces (country names); ARG takes the method's type.
	static void Send(string[] words)
	{
		for (int argCount = 0; argCount <= 1; argCount++)
		{
			int nameEnd = words.Length - 1 - argCount;
			if (nameEnd < 2)
				continue;
			GameObject go = Find(string.Join(" ", words, 1, nameEnd - 1));
			if (go == null)
				continue;
			string method = words[nameEnd];
			MethodInfo m = go.GetComponents<Component>().Where(c => c != null)
				.Select(c => Method(c.GetType(), method, argCount)).FirstOrDefault(x => x != null);
			if (m == null)
				continue;
			if (argCount == 0)
				go.SendMessage(method);
			else
				go.SendMessage(method, Convert.ChangeType(words[words.Length - 1], m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture));
			return;
		}
		Console.WriteLine("host: send NAME METHOD [ARG]: no active object with that method");
	}

	// A message method as the engine finds it: any access, the most derived class first.
	static MethodInfo Method(Type type, string name, int argCount)
	{
		for (; type != null; type = type.BaseType)
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.GetParameters().Length == argCount)
					return m;
		return null;
	}

	// The active objects below name (or every root) as an indented tree, with their texts; a run
	// of like-named leaves without text shows once with its count.
	public static string Show(string name = null)
	{
		StringBuilder sb = new StringBuilder();
		if (name != null)
		{
			GameObject go = Need(name);
			if (go != null)
				Write(sb, go.transform, 0);
		}
		else
			foreach (GameObject root in Engine.Roots)
				if (root.activeInHierarchy)
					Write(sb, root.transform, 0);
		return sb.ToString();
	}

	static void Write(StringBuilder sb, Transform t, int depth)
	{
		sb.Append(' ', depth * 2).Append(Line(t.gameObject)).Append('\n');
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				children.Add(t.GetChild(i));
		HashSet<string> counted = new HashSet<string>();
		foreach (Transform child in children)
		{
			int same = IsPlain(child) ? children.Count(c => c.name == child.name && IsPlain(c)) : 1;
			if (same == 1)
				Write(sb, child, depth + 1);
			else if (counted.Add(child.name))
				sb.Append(' ', depth * 2 + 2).Append(child.name).Append(" x").Append(same).Append('\n');
		}
	}

	static bool IsPlain(Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				return false;
		return Line(t.gameObject) == t.name;
	}

	static string Line(GameObject go)
	{
		StringBuilder sb = new StringBuilder(go.name);
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled)
			sb.Append(" \"").Append(text.text).Append('"');
		UILabel label = go.GetComponent<UILabel>();
		if (label != null)
			sb.Append(" \"").Append(label.text).Append('"');
		Button button = go.GetComponent<Button>();
		if (button != null && !(button.enabled && button.interactable))
			sb.Append(" (off)");
		Graphic graphic = go.GetComponent<Graphic>();
		if (graphic != null && !graphic.enabled)
			sb.Append(" (hidden)");
		Slider slider = go.GetComponent<Slider>();
		UIProgressBar bar = go.GetComponent<UIProgressBar>();
		if (slider != null || bar != null)
			sb.Append(" = ").Append(Number(slider != null ? slider.value : bar.value));
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null)
			sb.Append(" [").Append(audio.clip != null ? audio.clip.name : "no clip").Append(", volume ").Append(Number(audio.volume))
				.Append(audio.isPlaying ? ", playing]" : "]");
		if (go.CompareTag("MainCamera"))
			sb.Append(" at ").Append(Number(go.transform.position.x)).Append(", ").Append(Number(go.transform.position.y))
				.Append(", size ").Append(Number(go.GetComponent<Camera>().orthographicSize));
		return sb.ToString();
	}

	static string Number(float x)
	{
		return x.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
