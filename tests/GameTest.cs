// Base of the tests: each test gets the game's statics as they were before the first game ran
// (the engine stand-in and the game keep their world in statics) and its own PlayerPrefs file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class GameTest : IDisposable
{
	static List<KeyValuePair<FieldInfo, object>> initial;
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	protected GameTest()
	{
		if (initial == null)
			initial = Snapshot();
		foreach (KeyValuePair<FieldInfo, object> pair in initial)
			pair.Key.SetValue(null, Copy(pair.Value));
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Environment.SetEnvironmentVariable("RANDOM_SEED", "1");
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		File.Delete(prefsFile);
	}

	// Starts the program as `dotnet run --project player` does and runs the given input lines.
	protected static void Start(params string[] lines)
	{
		Host.Start();
		Do(lines);
	}

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Host.Do(line);
	}

	protected static GameObject Find(string nameOrPath)
	{
		return Host.Find(nameOrPath);
	}

	protected static T Find<T>(string nameOrPath) where T : Component
	{
		GameObject go = Host.Find(nameOrPath);
		return go == null ? null : go.GetComponent<T>();
	}

	static List<KeyValuePair<FieldInfo, object>> Snapshot()
	{
		List<KeyValuePair<FieldInfo, object>> fields = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Assembly assembly in new[] { typeof(StaticData).Assembly, typeof(Host).Assembly })
			foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly)
						fields.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
			}
		return fields;
	}

	static object Copy(object value)
	{
		if (value is Array)
			return ((Array)value).Clone();
		if (value is ICollection && value.GetType().IsGenericType)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}
}
