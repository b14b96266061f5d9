/*
 * Base behaviour for screens that slide NGUI panels horizontally. Awake caches the UIPanel on the
 * scene's UIRoot, and GetPosition turns a DockType and a fraction of that panel's width into a
 * local position, keeping the moved panel's current y and setting z to 0. Move jumps there at
 * once, while FadeMove tweens there over 0.3 seconds. A subclass overriding Awake without calling
 * the base leaves the cache empty, and GetPosition then looks the root panel up again on each
 * call.
 */
using UnityEngine;

public class BaseInitializer : MonoBehaviour {

	private UIPanel rootpanel;
	public GameObject toppanel;
	public GameObject centerpanel;
	
	/**
	 * パネルを移動する位置を表す列挙型
	 * */
	public enum DockType {
		Left,
		Right,
		Center,
		OutsideLeft,
		OutsideRight,
	};
	
	public BaseInitializer ()
	{
	}
	protected virtual void Awake() {
		this.rootpanel = (UIPanel)Object.FindObjectOfType<UIRoot>().GetComponent<UIPanel>();
	}
	#region Common Actions
	/**
	 * パネルの移動先の座標を求める
	 * */
	private static Vector3 GetPosition(UIPanel rootpanel, GameObject obj, DockType docktype, float delta) {
		if (!rootpanel) {
			rootpanel = (UIPanel)Object.FindObjectOfType<UIRoot>().GetComponent<UIPanel>();
		}
		
		/**
		 * 各dock positionの指定により、移動座標を返す
		 * */
		switch (docktype) {
		case DockType.Left:
			// delta pulls the panel in from the edge by a fraction of the root width: with width
			// 640 and delta 0.1, Left gives x = -(320 - 64) = -256 and Right gives 256.
			return new Vector3(-((rootpanel.width/2) - (rootpanel.width*delta)), obj.transform.localPosition.y, 0);
			
		case DockType.Right:
			return new Vector3((rootpanel.width/2) - (rootpanel.width*delta), obj.transform.localPosition.y, 0);
			
		case DockType.Center:
			return new Vector3(0, obj.transform.localPosition.y, 0);
			
		case DockType.OutsideLeft:
			// The outside positions sit 1500 units past the edge, so a 640-wide root gives -1820
			// and 1820; delta is ignored here.
			return new Vector3((-(rootpanel.width/2) - 1500), obj.transform.localPosition.y, 0);
			
		case DockType.OutsideRight:
			return new Vector3(((rootpanel.width/2) + 1500), obj.transform.localPosition.y, 0);

		default:
			break;
		}
		
		// Reached only for a value outside the five DockType members.
		return Vector3.zero;
	}
	/**
	 * パネルを指定した場所へ移動する
	 * */
	protected void Move(GameObject panel, DockType to, float delta = 0)
	{
		Move(this.rootpanel, panel, to, delta);
	}
	/**
	 * パネルを指定した場所へ移動する
	 * */
	public static void Move(UIPanel rootpanel, GameObject panel, DockType to, float delta = 0)
	{
		// 引数のパネルを移動させたい場所に移動
		panel.transform.localPosition = GetPosition(rootpanel, panel, to, delta);
	}
	
	protected void FadeMove(GameObject panel, DockType to, float delta = 0)
	{
		FadeMove(this.rootpanel, panel, to, delta);
	}
	/**
	 * 画面を指定した位置へずらしていく
	 * */
	public static void FadeMove(UIPanel rootpanel, GameObject panel, DockType to, float delta = 0)
	{
		if (panel == null) {
			/// ミラクル商人のときにエラーで落ちる対策
			return;
		}
		TweenPosition tween = panel.GetComponent<TweenPosition>();
		if (tween == null) {
			tween = panel.AddComponent<TweenPosition>();
		}
		if (tween == null) {
			/// 初めてイベントシーンに戻ってきたときにエラーで落ちる対策
			return;
		}
		// The tween starts from the panel's current position, and ResetToBeginning before
		// PlayForward makes a tween that has already played run again.
		tween.SetStartToCurrentValue();
		tween.to = GetPosition(rootpanel, panel, to, delta);
		tween.duration = 0.3f;
		tween.ResetToBeginning();
		tween.PlayForward ();
	}
	#endregion
}
