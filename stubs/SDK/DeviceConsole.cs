// Stand-in for the publisher SDK's on-device log console (SDK not available here): while alive it turns
// each Debug log that passes the type switches and filter words into an item under the console's
// LogContainer (made by CreateUIPanel.LogItem), and SaveLog writes the collected log to a file.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DeviceConsole : MonoBehaviour
{
	// Log types (shown in the settings' first column) then "active" (items clickable for their stack)
	// and "filter" (only logs holding an enabled SETFIL word pass).
	public static Dictionary<string, bool> SETLOG = new Dictionary<string, bool>
	{
		{ "Log", true },
		{ "Warning", true },
		{ "Error", true },
		{ "Assert", true },
		{ "Exception", true },
		{ "active", false },
		{ "filter", false },
	};

	// Filter words and whether each is on.
	public static Dictionary<string, bool> SETFIL = new Dictionary<string, bool>();

	const int MaxItems = 100;
	static List<string> collected = new List<string>();

	void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	public static void SaveLog()
	{
		string path = Path.Combine(Directory.GetCurrentDirectory(), "console_log.txt");
		File.WriteAllLines(path, collected);
		System.Console.WriteLine("Console: log saved to " + path);
	}

	void HandleLog(string condition, string stackTrace, LogType type)
	{
		string typeName = type.ToString();
		bool on;
		if (SETLOG.TryGetValue(typeName, out on) && !on)
			return;
		if (SETLOG["filter"] && !PassesFilter(condition))
			return;

		collected.Add("[" + typeName + "] " + condition + (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace));

		if (CreateUIPanel.LogContainer == null)
			return;
		GameObject item = CreateUIPanel.LogItem(TypeNumber(type));
		item.transform.SetParent(CreateUIPanel.LogContainer.transform);
		Text text = item.transform.GetChild(0).GetComponent<Text>();
		Text stack = item.transform.GetChild(1).GetComponent<Text>();
		text.text = condition;
		text.raycastTarget = SETLOG["active"];
		stack.text = stackTrace;
		stack.enabled = false;

		if (CreateUIPanel.LogContainer.transform.childCount > MaxItems)
			Destroy(CreateUIPanel.LogContainer.transform.GetChild(0).gameObject);
	}

	static bool PassesFilter(string condition)
	{
		bool anyOn = false;
		foreach (KeyValuePair<string, bool> word in SETFIL)
		{
			if (!word.Value)
				continue;
			anyOn = true;
			if (condition.Contains(word.Key))
				return true;
		}
		return !anyOn;
	}

	// The item kinds CreateUIPanel.LogItem colours: 1 log, 2 warning, 3 error, 4 exception, 5 assert.
	static int TypeNumber(LogType type)
	{
		switch (type)
		{
			case LogType.Warning: return 2;
			case LogType.Error: return 3;
			case LogType.Exception: return 4;
			case LogType.Assert: return 5;
			default: return 1;
		}
	}
}
