/*
 * Applies a sorting layer and order to this renderer, or to all child renderers when doChildren is
 * set at Start, repeating every frame while doUpdate is on, also in edit mode.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class SortingHelper : MonoBehaviour {
	public bool doUpdate = true;
	public int sortingLayerID;
	public string sortingLayerName = string.Empty;
	public int sortingOrder;

	private List<Renderer> renderers;
	public bool doChildren;

	// Use this for initialization
	void Start () {
		if( doChildren ) {
			renderers = new List<Renderer>( GetComponentsInChildren<Renderer>() );
		} else {
			renderers = new List<Renderer>();
			renderers.Add(renderer);
		}
		foreach (Renderer r in renderers) {
			UpdateRenderer (r);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (doUpdate) {
			foreach (Renderer r in renderers) {
				UpdateRenderer (r);
			}
		}
	}

	private void UpdateRenderer(Renderer r){
		// 判定文
		if (r == null) {
			return;
		}

		r.sortingLayerID     = sortingLayerID;
		if (sortingLayerName != string.Empty){
			r.sortingLayerName = sortingLayerName;
		}
		// A zero order and an empty layer name mean leave unchanged, so an order of 0 cannot be
		// forced here.
		if (sortingOrder != 0) {
			r.sortingOrder = sortingOrder;
		}
	}
}
