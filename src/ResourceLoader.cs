/*
 * Static helpers around Unity resources: pushing an object's readable textures back to the GPU,
 * typed loading from a Resources folder, and unloading assets nothing references.
 */
using UnityEngine;

public static class ResourceLoader
{
	public static void UploadObjectToVRAM( GameObject obj )
	{
		int width = 0;
		foreach (var renderer in obj.GetComponentsInChildren<Renderer>(true))
		{
			foreach (var material in renderer.sharedMaterials)
			{
				if (material.mainTexture != null)
				{
				    // Re-uploads each readable 2D texture's pixel data to video memory.
				    width = material.mainTexture.width;
					var texture2D = material.mainTexture as Texture2D;
					// Apply(false) skips recalculating mipmaps.
					if (texture2D != null && texture2D.isReadable) texture2D.Apply(false);
				}
			}
		}
	}
	

    public static T Get<T>(string resourcePath) where T : Object
	{
	    // Returns null when no asset of type T is at the path.
	    var resource = Resources.Load<T>(resourcePath);
	    return resource;
	}
	
	public static void ClearAssets()
	{
		Resources.UnloadUnusedAssets();
	}
}
