using System;
using UnityEngine;

/// <summary>
/// Debug panel of general figures: scene, frame rate, play time, screen size and managed memory.
/// </summary>
public class GeneralInfosWatcher : ADebugWatcher {

	const float FpsInterval = 0.5f;

	float fps;
	float frames;
	float elapsed;

	/// <summary>
	/// The frame rate is averaged over half a second.
	/// </summary>
	public override void Update()
	{
		frames++;
		elapsed += Time.unscaledDeltaTime;
		if (elapsed >= FpsInterval)
		{
			fps = frames / elapsed;
			frames = 0;
			elapsed = 0;
		}
	}

	public override void OnDisplay()
	{
		GUILayout.BeginVertical("Box");
		GUILayout.Label("General", DebugMenu.Instance.TitleStyle);
		GUILayout.Label("Scene: " + Application.loadedLevelName);
		GUILayout.Label("FPS: " + fps.ToString("F1"));
		GUILayout.Label("Time: " + Time.time.ToString("F1") + " s");
		GUILayout.Label("Screen: " + Screen.width + "x" + Screen.height);
		GUILayout.Label("Memory: " + DebugMenu.GetStringForMemorySize((uint)GC.GetTotalMemory(false)));
		GUILayout.EndVertical();
	}
}
