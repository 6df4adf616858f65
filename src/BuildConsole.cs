using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes: holds the latest log lines and draws them on screen while shown.
/// </summary>
public class BuildConsole : MonoBehaviour
{
	static BuildConsole I;
	const int maxLines = 20;

	bool show;
	List<string> lines = new List<string>();

	/// <summary>
	/// Only the first call of a run makes the console; later calls keep it as it is.
	/// </summary>
	public static void Create(bool show)
	{
		if (I != null)
			return;
		var go = new GameObject("_BuildConsole");
		DontDestroyOnLoad(go);
		I = go.AddComponent<BuildConsole>();
		I.show = show;
		Application.logMessageReceived += I.OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		lines.Add(condition);
		if (lines.Count > maxLines)
			lines.RemoveAt(0);
	}

	void OnDestroy()
	{
		Application.logMessageReceived -= OnLog;
	}

	void OnGUI()
	{
		if (show)
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Join("\n", lines));
	}
}
