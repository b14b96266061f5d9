/*
 * Shows an animated loading character: Start picks a random atlas name from five prefixes and
 * three suffixes, for example "naru_" plus "04" giving "naru_04", and Update steps sprites
 * "naru_04_01" through "naru_04_10" once per second, wrapping back to 01.
 */
using UnityEngine;
using System;

public class NowCommunicationPanel : MonoBehaviour {
	
	public UISprite LoadingCharacter;
    private string imageNamePrefix = string.Empty;
    private int spriteCount = 1;
	private bool finishFlag = false;
	private float updateTime = 0;
	private bool onceFlag = false;
	
	void Start () {
		LoadCharacter();
	}
	
	private void LoadCharacter()
	{
		//キャラの決定
		string[] charaName = new[]{"hana_","naru_","yaya_","mati_","tami_"};
		int no = UnityEngine.Random.Range(0,charaName.Length);
		string usePrefix = charaName[no];
		
		//タイプの決定
		string[] sufixName = new[] {"01","02","04"};
		int no2 = UnityEngine.Random.Range(0,sufixName.Length);
		string useSufix=sufixName[no2];
		
		//組合わせ
		string imgName = usePrefix+useSufix;
		
		GameObject CharacterObj = AssetLoader.LoadAsset<GameObject>("Atlas/"+imgName,true);		
		if(CharacterObj!=null){
			LoadingCharacter.atlas =AssetLoader.LoadAsset<GameObject>("Atlas/"+imgName,true).GetComponent<UIAtlas>();	
			imageNamePrefix=imgName;
		}else{
			// When the atlas is missing, the assigned atlas is left as it was and frames are named
			// from "hana_01".
			imageNamePrefix="hana_01";
		}
	}
	
	void Update () {
		// The first frame sets sprite 01 at once instead of waiting a second.
		if(!onceFlag)
		{
			onceFlag =true;
	        LoadingCharacter.spriteName = imageNamePrefix + "_" + string.Format("{0:D2}", spriteCount);
		}
		updateTime += Time.deltaTime;
		if(updateTime >= 1)
		{
			updateTime=0;
			spriteCount++;
			if(spriteCount > 10)
			{
				spriteCount = 1;
			}

	        LoadingCharacter.spriteName = imageNamePrefix + "_" + string.Format("{0:D2}", spriteCount);
		}
	}
}
