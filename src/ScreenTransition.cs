/*
 * Changes scenes with a black-panel fade: LoadLevel fades the panel to opaque, optionally runs a
 * caller coroutine, then loads the scene, and OnLevelWasLoaded fades it back out. The singleton
 * survives scene loads, so its coroutines and panel carry across. UsingTransition links the two
 * halves, so loads started elsewhere skip the fade-out.
 */
using UnityEngine;
using System.Collections;

public class ScreenTransition : MonoSingleton<ScreenTransition>
{
	GameObject BlackScreenContainer;
	UIPanel    BlackScreenUI;

	public bool ExecuteLoadLevel { get; set; }

	bool UsingTransition;

	public bool IsInFade { get { return UsingTransition; } }

	public const float FadeInDelay  = 0.5f;
	public const float FadeOutDelay = 0.5f;

	void Awake()
	{
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>
	/// レベルがセットされたときのコールバック。
	/// </summary>
	/// <param name="level">Level.</param>
	void OnLevelWasLoaded( int level )
	{
		if( UsingTransition )
		{
			StartCoroutine( Fade( false, FadeInDelay ) );
		}

		UsingTransition = false;
	}

	/// <summary>
	/// Loads the level after the transition.
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	public static void LoadLevel( string sceneName, float fadeTime, FadeCoroutine OnFadeOver )
	{
		MonoSingleton<ScreenTransition>.instance.executeLoadLevel( sceneName, fadeTime, OnFadeOver );
	}

	public static void LoadLevel( string sceneName, float fadeTime )
	{
		LoadLevel (sceneName, fadeTime, null);
	}

	public static void LoadLevel( string sceneName )
	{
		LoadLevel (sceneName, FadeOutDelay, null);
	}

	public delegate IEnumerator FadeCoroutine();

	void executeLoadLevel( string sceneName, float fadeTime, FadeCoroutine OnFadeOver )
	{
		// Stops any earlier transition still running and hides the panel, so the latest request
		// wins.
		CancelActions();

		// begin fade, then load level
		StartCoroutine( executeLoadLevel_Coroutine (sceneName, fadeTime, OnFadeOver) );
	}

	IEnumerator executeLoadLevel_Coroutine( string sceneName, float fadeTime, FadeCoroutine OnFadeOver )
	{
		ExecuteLoadLevel = true;

		UsingTransition = true;
		yield return StartCoroutine( Fade( true, fadeTime ) );

		//have to do for fade in begining
		//so sound can do fade in later
		if( OnFadeOver != null )
			yield return StartCoroutine( OnFadeOver() );

		// Setting ExecuteLoadLevel to false during the fade or the callback cancels the scene
		// load.
		if( ExecuteLoadLevel )
			Application.LoadLevel( sceneName );
	}

	public void CancelActions()
	{
		StopAllCoroutines();

		if( BlackScreenContainer != null )
			BlackScreenContainer.gameObject.SetActive( false );
	}

	IEnumerator Fade( bool fadeIn, float fadeTime )
	{
		// The panel is instantiated once from Resources and parented here so it persists with this
		// object.
		if( BlackScreenContainer == null )
		{
			var BlackScreenPrefab = ResourceLoader.Get<GameObject>( "Prefabs/UI/Common/ScreenTransition" );
			BlackScreenContainer = Instantiate( BlackScreenPrefab ) as GameObject;

			BlackScreenUI = BlackScreenContainer.GetComponent<UIPanel>();

			BlackScreenContainer.transform.parent = transform;
		}

		BlackScreenContainer.SetActive( true );

		float timer = 0f;
		while( timer < fadeTime )
		{
			timer += Time.deltaTime;
			// With fadeTime 0.5 and 0.1 s frames, alpha goes 0.2, 0.4 and so on, reaching 1 after
			// five frames; the final assignment snaps it exactly to 1 or 0.
			float newAlpha = timer / fadeTime;
			BlackScreenUI.alpha = ( fadeIn ) ? newAlpha : 1f - newAlpha;
			yield return null;
		}

		BlackScreenUI.alpha = ( fadeIn ) ? 1 : 0;

		if( !fadeIn )
			BlackScreenContainer.gameObject.SetActive( false );
	}
}
