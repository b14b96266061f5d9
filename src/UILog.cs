using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On-screen log of the server test screen: the newest message first, at most MaxLines lines,
/// each in its colour. Every message also goes to the console.
/// </summary>
public class UILog : MonoSingleton<UILog>
{
	const int MaxLines = 20;

	public UILabel LogLabel;

	List<string> lines = new List<string>();

	public void SetMessage(string message)
	{
		SetMessage(message, Color.white);
	}

	public void SetMessage(string message, Color color)
	{
		Debug.Log(message);
		string hex = string.Format("{0:X2}{1:X2}{2:X2}", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
		lines.Insert(0, "[" + hex + "]" + message + "[-]");
		if (lines.Count > MaxLines)
		{
			lines.RemoveAt(lines.Count - 1);
		}
		if (LogLabel != null)
		{
			LogLabel.text = string.Join("\n", lines.ToArray());
		}
	}
}
