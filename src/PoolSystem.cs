/*
 * Keeps inactive instances of one prefab; Get hands out the first inactive one or instantiates
 * another, so GeneratePoolFromPrefab must run first to set the prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolSystem
{
	private GameObject Prefab;
	public List<GameObject> Pool = new List<GameObject>();
	
	
	public void GeneratePoolFromPrefab(GameObject prefab, int count)
	{
		Prefab = prefab;
		while (Pool.Count < count)
		{
			AddToPoolFromPrefab(Prefab);
		}
	}
	
	public GameObject AddToPoolFromPrefab(GameObject prefab)
	{
		var obj = MonoBehaviour.Instantiate(prefab) as GameObject;
		obj.SetActive(false);
		Pool.Add(obj);
		return obj;
	}
	
	public GameObject Get()
	{
		GameObject obj = null;
		//非アクティブなオブジェクトを探す
		foreach(var resultObj in Pool)
		{
			if(!resultObj.activeSelf)
			{
				obj = resultObj;				
				break;
			}
		}

		if(obj == null){
			//非アクティブなオブジェクトがなかったので追加
			obj = AddToPoolFromPrefab(Prefab);
		}
		// The object comes back inactive; until the caller activates it, the next Get returns it
		// again.
		return obj;
	}

}
