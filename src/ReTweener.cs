/*
 * Restarts the UITweener on this object from its beginning, playing forward, every time the object
 * is enabled.
 */
using UnityEngine;

public class ReTweener : MonoBehaviour {
	private UITweener Tweener;
	// Use this for initialization
	void Start () {
		Tweener = gameObject.GetComponent<UITweener>();
	}


	void OnEnable() {
		if(Tweener != null){
			if (Tweener.direction == AnimationOrTween.Direction.Reverse){
				Tweener.Toggle();
			}
			Tweener.ResetToBeginning();
			Tweener.PlayForward();
		}
	}
}
