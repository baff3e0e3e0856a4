// Stand-in for the iTween tweening library (library not available here): MoveTo along a path of
// world points at a speed in units per second (scaled time, linear), then the "oncomplete"
// message with its "oncompleteparams" goes to "oncompletetarget" (or the moved object) and the
// tween removes itself. Stop, Pause and Resume act on every running tween.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
	}

	static List<iTween> tweens = new List<iTween>();

	Vector3[] path;
	float speed;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;
	int nextNode;
	bool paused;
	bool done;

	/// <summary>Turns name, value, name, value, ... into a Hashtable.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.path = args["path"] as Vector3[];
		if (tween.path == null) tween.path = new Vector3[0];
		tween.speed = args.ContainsKey("speed") ? Convert.ToSingle(args["speed"]) : 1f;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject;
		tween.onCompleteParams = args["oncompleteparams"];
		tweens.RemoveAll(t => t == null);
		tweens.Add(tween);
	}

	/// <summary>Stops every running tween (they are removed, no oncomplete is sent).</summary>
	public static void Stop()
	{
		foreach (iTween tween in tweens.ToArray())
		{
			tween.done = true;
			if (tween != null) Destroy(tween);
		}
		tweens.Clear();
	}

	public static void Pause()
	{
		foreach (iTween tween in tweens)
			tween.paused = true;
	}

	public static void Resume()
	{
		foreach (iTween tween in tweens)
			tween.paused = false;
	}

	void Update()
	{
		if (paused || done) return;
		float step = speed * Time.deltaTime;
		Vector3 pos = transform.position;
		while (nextNode < path.Length)
		{
			Vector3 toNode = path[nextNode] - pos;
			float dist = toNode.magnitude;
			if (dist > step)
			{
				pos += toNode * (step / dist);
				break;
			}
			pos = path[nextNode];
			step -= dist;
			nextNode++;
		}
		transform.position = pos;
		if (nextNode >= path.Length) Complete();
	}

	void Complete()
	{
		done = true;
		tweens.Remove(this);
		Destroy(this);
		if (string.IsNullOrEmpty(onComplete)) return;
		GameObject target = onCompleteTarget != null ? onCompleteTarget : gameObject;
		if (onCompleteParams != null)
			target.SendMessage(onComplete, onCompleteParams);
		else
			target.SendMessage(onComplete);
	}

	void OnDestroy()
	{
		tweens.Remove(this);
	}
}
