/*
 * Singleton audio player: one AudioSource carries background music, with an optional
 * intro-then-loop sequence run as a tracked coroutine, while each sound-effect path gets its own
 * AudioSource created on first use. Volumes come from PlayerPrefs integers and are reapplied when
 * music or effects start, or on UpdateMusic. Each music entry point first stops a pending intro
 * coroutine so it cannot switch clips afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SoundMaster : MonoSingleton<SoundMaster>
{
	AudioSource BGMAudioSource;
	Coroutine introCoroutine;
	Dictionary<string, AudioSource> SEDictionary;
	private static float rSoundVolume;

	public static int BGMVolume
	{
		get
		{
			// A missing key is saved as 1 on first read; the int value is used directly as the
			// AudioSource volume.
			if( !PlayerPrefs.HasKey( "BGMVolume" ) )
				BGMVolume = 1;
			return PlayerPrefs.GetInt( "BGMVolume" );
		}
		set { PlayerPrefs.SetInt( "BGMVolume", value ); }
	}
	public static int SEVolume
	{
		get
		{
			if( !PlayerPrefs.HasKey( "SEVolume" ) )
				SEVolume = 1;
			return PlayerPrefs.GetInt( "SEVolume" );
		}
		set { PlayerPrefs.SetInt( "SEVolume", value ); }
	}
	
	private void Awake()
	{
		BGMAudioSource = gameObject.AddComponent<AudioSource>();
		SEDictionary = new Dictionary<string, AudioSource>();
	}
	
	public static void PlayMusicWithIntro( string introPath, string mainPath )
	{
		instance.stopIntroCoroutine();
		instance.introCoroutine = instance.StartCoroutine( instance.IEPlayMusicWithIntro( introPath, mainPath ) );
	}

	private void stopIntroCoroutine()
	{
		if( introCoroutine != null )
		{
			StopCoroutine( introCoroutine );
			introCoroutine = null;
		}
	}
	
	private IEnumerator IEPlayMusicWithIntro( string introPath, string mainPath )
	{
		AudioClip introClip = Resources.Load( introPath ) as AudioClip;
		AudioClip mainClip = Resources.Load( mainPath ) as AudioClip;
		BGMAudioSource.loop = false;
		BGMAudioSource.clip = introClip;
		BGMAudioSource.volume = BGMVolume;
		BGMAudioSource.Play();
		
		// Waits the intro's length, then switches the same source to the looping main clip.
		yield return new WaitForSeconds( introClip.length );
		
		BGMAudioSource.loop = true;
		BGMAudioSource.clip = mainClip;
		BGMAudioSource.Play();
	}
	
	public static void PlayMusic( string path, bool loop = true )
	{
		instance.playMusic( path, loop );
	}
	
	private void playMusic( string path, bool loop )
	{
		stopIntroCoroutine();
		// Music loads through AssetLoader, unlike the intro pair, which loads from Resources.
		var clip = AssetLoader.LoadAsset(path, true) as AudioClip; 
		
		BGMAudioSource.clip = clip;
		BGMAudioSource.volume = BGMVolume;
		BGMAudioSource.loop = loop;
		
		if( !BGMAudioSource.isPlaying )
			BGMAudioSource.Play();
	}
	
	public static void StopMusic()
	{
		instance.stopMusic();
	}
	
	private void stopMusic()
	{
		stopIntroCoroutine();
		BGMAudioSource.Stop();
		BGMAudioSource.clip = null;
	}
	
	public static void UpdateMusic()
	{
		instance.updateMusic();
	}

	private void updateMusic()
	{
		if( BGMAudioSource.volume != BGMVolume ) {
			BGMAudioSource.volume = BGMVolume;
		}
	}


	public static void PlaySound( string path )
	{
		instance.playSound( path );
	}

	void playSound( string path )
	{
		if (path == null || path.Length <= 0) {
			return;
		}

		// Each distinct path gets one reusable AudioSource, so different effects overlap while
		// replaying the same path restarts it.
		if( !SEDictionary.ContainsKey( path ) )
		{
			var newAudioSource = gameObject.AddComponent<AudioSource>();
			var newClip = AssetLoader.LoadAsset( path, true ) as AudioClip;
			newAudioSource.clip = newClip;
			SEDictionary.Add( path, newAudioSource );
		}
		SEDictionary[path].volume = SEVolume;
		SEDictionary[path].Play();
	}

	bool isPlayFlag(string path)
	{
		// Paths never played report false.
		if(SEDictionary.ContainsKey( path ))
		{
			return SEDictionary[path].isPlaying;
		}
		return false;
	}
	
	public static bool IsSEPlayFlag(string path) {
		return instance.isPlayFlag(path);
	}
	
	public static void FadeOutMusic(float fadeTime)
	{
		instance.StartCoroutine(instance.SoundFadeOut(instance.BGMAudioSource, fadeTime));
	}
	
	IEnumerator SoundFadeOut(AudioSource source, float duration)
	{
	    float currentTime = 0f;
	    float waitTime = 0.1f;
	    float firstVol = source.volume;
	    // Volume drops in 0.1 s steps: duration 1 from volume 1 gives about 0.9, 0.8 and so on
	    // down to 0 over about ten steps, then the source stops.
	    while (duration > currentTime)
	    {
	        currentTime += waitTime;
	        source.volume = Mathf.Lerp(firstVol, 0.0f, currentTime / duration);
	        yield return new WaitForSeconds(waitTime);
	    }
	    source.Stop();
	}
}
