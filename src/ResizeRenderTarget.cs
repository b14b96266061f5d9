/*
 * Once a camera is found, each frame places this renderer's quad at a viewport point in front of
 * the camera, faces it along the camera's view and scales it to ScreenRatio of the visible height,
 * keeping the main texture's aspect.
 */
using UnityEngine;

public class ResizeRenderTarget : MonoBehaviour
{
	public Camera Camera;
	public Vector3 RotationOffset = Vector3.zero;
	public float ZPos = 1f;
	public Vector2 ViewportPos = Vector2.zero;
	public float ScreenRatio = 0.4f;
	public float ScaleFactor = 1f;

	bool isInit;

	float usingRatio = 1f;
	void Start()
	{
		if( Camera == null ) Camera = Camera.main;
	}

	void init()
	{
		// Cameraが設定されていないなら、MainCameraを設定する
		if(Camera == null)
		{
			Camera = Camera.main;
			return;
		}
		if(Camera)
		{
			isInit = true;
		}	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// 初期化されていなかったら初期化
		if(!isInit)
		{
			init();
			return;
		}
		usingRatio = ScreenRatio * 1280f / 1280f;
		float aspect = (float)renderer.material.mainTexture.width / (float)renderer.material.mainTexture.height;
		// Keeps the quad beyond the near clip plane.
		ZPos = Mathf.Max( ZPos, Camera.nearClipPlane + 0.01f );
		Vector3 pos = Camera.ViewportToWorldPoint( new Vector3( ViewportPos.x, ViewportPos.y, ZPos ) );
		transform.position = pos;

		float height = 0;
		if( !Camera.isOrthoGraphic ) {
			// Example: a 60 degree field of view, ZPos 1 and ratio 0.4 give tan(30°) 0.577 × 1 × 2
			// × 0.4 ≈ 0.46; a 512×256 texture then scales to 0.92 by 0.46.
			height = Mathf.Tan( Camera.fieldOfView * Mathf.Deg2Rad * 0.5f ) * ZPos * 2 * usingRatio;
		} else {
			height = Camera.orthographicSize * 2 * usingRatio;
		}
		transform.localScale = new Vector3( height * aspect, height, height ) * ScaleFactor;

		transform.forward = Camera.transform.forward;
		transform.Rotate( RotationOffset );
	}
}
