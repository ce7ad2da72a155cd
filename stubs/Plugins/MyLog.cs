// Stand-in for the MyLog debug component: keeps the last log messages and shows them on the screen.
using System.Collections.Generic;
using UnityEngine;

public class MyLog : MonoBehaviour
{
	const int MaxMessages = 15;
	readonly Queue<string> messages = new Queue<string>();

	void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		messages.Enqueue(logString);
		if (messages.Count > MaxMessages) messages.Dequeue();
	}

	void OnGUI()
	{
		GUI.Label(new Rect(10, 40, Screen.width - 20, Screen.height - 50), string.Join("\n", messages));
	}
}
