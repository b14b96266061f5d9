using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Debug panel of the textures the UI shows: each one's size, and their memory at four bytes a
/// pixel, counted once a texture.
/// </summary>
public class TextureInfosWatcher : ADebugWatcher {

	List<Texture> textures = new List<Texture>();

	public override void Update()
	{
		textures.Clear();
		foreach (UITexture uiTexture in Object.FindObjectsOfType<UITexture>())
		{
			if (uiTexture.mainTexture != null && !textures.Contains(uiTexture.mainTexture))
			{
				textures.Add(uiTexture.mainTexture);
			}
		}
	}

	public override void OnDisplay()
	{
		GUILayout.BeginVertical("Box");
		GUILayout.Label("Textures", DebugMenu.Instance.TitleStyle);
		uint memory = 0;
		foreach (Texture texture in textures)
		{
			GUILayout.Label(texture.name + " " + texture.width + "x" + texture.height);
			memory += (uint)(texture.width * texture.height * 4);
		}
		GUILayout.Label(textures.Count + " textures, " + DebugMenu.GetStringForMemorySize(memory));
		GUILayout.EndVertical();
	}
}
