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
				    // Writes each texture's width back unchanged.
				    width = material.mainTexture.width;
					material.mainTexture.width = width;
				}
			}
		}
	}
	

    public static T Get<T>(string resourcePath) where T : Object
	{
	    var resource = Resources.Load<T>(resourcePath);
	    return resource;
	}
	
	public static void ClearAssets()
	{
		// Frees only assets no longer referenced by anything.
		Resources.UnloadUnusedAssets();
	}
}
