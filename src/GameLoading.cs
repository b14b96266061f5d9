/*
 * Drives a loading screen. Start picks a random character atlas, sets the background and begins
 * loading the "Main" scene with activation held back. Each frame the coroutine eases the slider
 * toward the load progress. At 0.9 progress it starts one screen transition, and that transition's
 * fade callback finally lets the scene activate. Meanwhile Update cycles the character sprite
 * through frames 01 to 10, one frame per second.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameLoading : MonoBehaviour
{
	public UIPanel LoadingPanel;

	public UISlider Slider;

	public UISprite CharacterImage;

	private AsyncOperation AyncLoadOp;

	public UITexture BackBGTexture;

	private float updateTime;

	private bool onceFlag;

	private string imageNamePrefix = string.Empty;

	private int spriteCount = 1;

	private void Start()
	{
		this.LoadCharacter();
		ResourceLoader.ClearAssets();
		this.BackBGTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/bg_a01", true);
		base.StartCoroutine(this.loadLevelAsync());
	}

	private void LoadCharacter()
	{
		string[] array = new string[]
		{
			"hana_",
			"naru_",
			"yaya_",
			"mati_",
			"tami_"
		};
		string[] array2 = array;
		// The integer overload of Random.Range excludes its upper bound, so every index of the
		// array can be picked.
		string characterName = array2[UnityEngine.Random.Range(0, array2.Length)];
		string[] array3 = new string[]
		{
			"01",
			"02",
			"04"
		};
		string[] array4 = array3;
		string characterNumber = array4[UnityEngine.Random.Range(0, array4.Length)];
		// For example, "yaya_" + "04" gives the prefix "yaya_04" and the atlas path
		// "Atlas/yaya_04".
		string text = characterName + characterNumber;
		GameObject gameObject = AssetLoader.LoadAsset<GameObject>("Atlas/" + text, true);
		if (gameObject != null)
		{
			this.CharacterImage.atlas = AssetLoader.LoadAsset<GameObject>("Atlas/" + text, true).GetComponent<UIAtlas>();
			this.imageNamePrefix = text;
		}
		else
		{
			// This fallback prefix leaves CharacterImage with whatever atlas it already had.
			this.imageNamePrefix = "hana_01";
		}
	}

	private IEnumerator loadLevelAsync()
	{
		this.AyncLoadOp = Application.LoadLevelAsync("Main");
		// Holding activation back lets the fade play before the scene switches. OnFadeOver later
		// releases it.
		this.AyncLoadOp.allowSceneActivation = false;
		bool launchedFade = false;
		while (!this.AyncLoadOp.isDone)
		{
			// While activation is held back, Unity's progress stops at 0.9, so this point means
			// loading is otherwise done. The flag stops the transition from being started again on
			// every frame.
			if (!launchedFade && this.AyncLoadOp.progress >= 0.9f)
			{
				ScreenTransition.LoadLevel("Main", 0.5f, new ScreenTransition.FadeCoroutine(this.OnFadeOver));
				launchedFade = true;
			}
			// Each frame closes about 5 × deltaTime of the gap to the progress value, for example
			// roughly 8% at 60 fps, so the bar glides instead of jumping.
			this.Slider.value = Mathf.Lerp(this.Slider.value, this.AyncLoadOp.progress, 5f * Time.deltaTime);
			yield return 0;
		}
		yield break;
	}

	private IEnumerator OnFadeOver()
	{
		this.AyncLoadOp.allowSceneActivation = true;
		MonoSingleton<ScreenTransition>.instance.ExecuteLoadLevel = false;
		yield break;
	}

	private void Update()
	{
		if (!this.onceFlag)
		{
			this.onceFlag = true;
			// Update runs after Start has chosen the prefix. For example, prefix "naru_02" with
			// count 1 gives the sprite "naru_02_01".
			this.CharacterImage.spriteName = this.imageNamePrefix + "_" + string.Format("{0:D2}", this.spriteCount);
		}
		this.updateTime += Time.deltaTime;
		if (this.updateTime >= 1f)
		{
			this.updateTime = 0f;
			this.spriteCount++;
			// Frames wrap from 10 back to 01.
			if (this.spriteCount > 10)
			{
				this.spriteCount = 1;
			}
			this.CharacterImage.spriteName = this.imageNamePrefix + "_" + string.Format("{0:D2}", this.spriteCount);
		}
	}
}
