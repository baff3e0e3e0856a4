// Stand-in for the iTween library's iTweenPath (library not available here): a named path of
// world points; enabled paths are listed in the static paths by name (case ignored).
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

	public List<Vector3> nodes = new List<Vector3>();

	string mPathName = "";
	bool mListed;

	/// <summary>The path's name; renaming an enabled path lists it under the new name.</summary>
	public string pathName
	{
		get { return mPathName; }
		set
		{
			Unlist();
			mPathName = value;
			if (mListed) List();
		}
	}

	void OnEnable()
	{
		mListed = true;
		List();
	}

	void OnDisable()
	{
		Unlist();
		mListed = false;
	}

	void List()
	{
		if (!string.IsNullOrEmpty(mPathName)) paths[mPathName] = this;
	}

	void Unlist()
	{
		iTweenPath listed;
		if (!string.IsNullOrEmpty(mPathName) && paths.TryGetValue(mPathName, out listed) && listed == this)
			paths.Remove(mPathName);
	}

	/// <summary>The nodes of the path with that name, or null (logged) when there is none.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (requestedName != null && paths.TryGetValue(requestedName, out path) && path != null)
			return path.nodes.ToArray();
		Debug.Log("iTweenPath: no path named \"" + requestedName + "\"");
		return null;
	}
}
