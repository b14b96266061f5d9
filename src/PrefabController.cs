/*
 * Extension method that reparents a GameObject while restoring its previous local position,
 * rotation and scale, so those values now apply relative to the new parent.
 */
using UnityEngine;

public static class PrefabController {
// プレハブにする親のオブジェクトと、
// プレハブのオブジェクトを渡す。
	public static void SetParent(this GameObject prefabObject, GameObject parentObject) {
	// 各成分を記録。
			var position = prefabObject.transform.localPosition;
			var rotation = prefabObject.transform.localRotation;
			var scale = prefabObject.transform.localScale;

			// 対象のオブジェクトを親にする。
			prefabObject.transform.parent = parentObject.transform;

			// 今の成分を与える。
			prefabObject.transform.localPosition = position;
			prefabObject.transform.localRotation = rotation;
			prefabObject.transform.localScale = scale;
		}
}
