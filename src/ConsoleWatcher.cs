/*
 * Keeps a static, newest-first list of up to 20 log lines and draws it as a scrolling,
 * word-wrapped console panel. AddLog is static, so messages from DebugMenu's log callback arrive
 * even before a ConsoleWatcher exists, and every instance shows the same list. Each line is tinted
 * by mode: red for errors, yellow for warnings, white otherwise.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ConsoleWatcher : ADebugWatcher {

	private class LogMessage
	{
		public string Text;
		public LogMessageMode Mode;
	}

	public enum LogMessageMode
	{
		None,
		Warning,
		Error
	}

	const float LineWidth = 244;
	const int LogListSize = 20;

	Vector2 scrollView = Vector2.zero;

	public override void OnDisplay ()
	{
		GUILayout.BeginVertical("Box");
		scrollView = GUILayout.BeginScrollView(scrollView);
		GUILayout.Label("Console", DebugMenu.Instance.TitleStyle);
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.white;
		style.fixedWidth = LineWidth;
		style.wordWrap = true;

		int index = 0;
		foreach(LogMessage i in LogMessages)
		{
			style.normal.textColor = getColorFromMode(i.Mode);
			// Alternate rows: even indices are scaled by 0.8, and Unity's Color * float also
			// scales alpha, so red (1, 0, 0, 1) becomes (0.8, 0, 0, 0.8).
			style.normal.textColor *= index % 2 == 0 ? 0.8f : 1.0f;
			GUILayout.Label(i.Text, style);
			index++;
		}
		GUILayout.EndScrollView();
		GUILayout.EndVertical();
	}

	static List<LogMessage> LogMessages = new List<LogMessage>();

	public static void AddLog(string message, LogMessageMode mode)
	{
		LogMessage log = new LogMessage();
		log.Text = message;
		log.Mode = mode;

		LogMessages.Insert(0, log);
		while(LogMessages.Count > LogListSize)
		{
			LogMessages.RemoveAt(LogMessages.Count-1);
		}
	}

	Color getColorFromMode(LogMessageMode msgMode)
	{
		Color toReturn = Color.white;

		switch(msgMode)
		{
		case LogMessageMode.Error:
			toReturn = Color.red;
			break;
			
		case LogMessageMode.Warning:
			toReturn = Color.yellow;
			break;
		}

		return toReturn;
	}

	public override void Update ()
	{
	}
}
