/*
 * Animates a character sprite. It picks an atlas from a card or a fixed type and shows poses named
 * as the atlas name plus a two-digit suffix. While the game timer runs, it makes a small hop every
 * second. For jump poses, ChangePose stores the target sprite and tweens up with iTween, which
 * calls applyValue. completeJumpUp then swaps the sprite and tweens down. completeJumpDown fires
 * the stomp effect and returns the Jump10_4 pose to standing.
 */
using UnityEngine;
using System.Collections;

public class GirlAnim : MonoBehaviour
{
	const string cardAtlasPass = "Atlas/";
	private float nextTime;
	private float stepDownTime;
	/// <summary>
	/// Seconds between idle hops.
	/// </summary>
	float duration = 1;
	/// <summary>
	/// Delay between frames of the _07 to _09 sequence.
	/// </summary>
	float animatinonWait = 0.16f;
	
	float stepDuration = 0.1f;
	float stepHeight = 2;

    /// <summary>
    /// Whole jump length, split evenly: 0.2 s up and 0.2 s down, 60 units high.
    /// </summary>
    float jumpDuration = 0.4f;
    float jumpHeight = 60;

	string atlasName = string.Empty;
	string nextSpriteName = string.Empty;

	UISprite uiSprite;

	GirlsAnim.Status currentStatus;
	public CardType type;
	
	public StompEffect StompEffect;

	Vector3 originalPos;


    /// <summary>
    /// Loads the card's atlas and resets the pose to standing, so a new card never keeps the
    /// previous card's pose name.
    /// </summary>
    public BaseCard card
    {
        set 
		{
			type = value.getCardType();
			if(null == uiSprite)
			{
				uiSprite = GetComponent<UISprite>();
			}

			atlasName = value.game_chara_atlas;
			uiSprite.atlas = AssetLoader.LoadAsset<GameObject>(cardAtlasPass + value.game_chara_atlas).GetComponent<UIAtlas>();	

			
			ChangePose(GirlsAnim.Status.Standing);
		}
    }

	/// <summary>
	/// Card types not listed keep the previous atlasName.
	/// </summary>
	public void DummySetting(CardType dummyType)
	{
		type = dummyType;
		switch (dummyType) 
		{
		case CardType.Naru:
			atlasName = "naru_01";
			break;
		case CardType.Yaya:
			atlasName = "yaya_01";
			break;
		case CardType.Hana:
			atlasName = "hana_01";
			break;
		case CardType.Tami:
			atlasName = "tami_01";
			break;
		case CardType.Machi:
			atlasName = "mati_01";
			break;
		}
		if(null == uiSprite)
		{
			uiSprite = GetComponent<UISprite>();
		}

		uiSprite.atlas = AssetLoader.LoadAsset<GameObject>(cardAtlasPass + atlasName).GetComponent<UIAtlas>();	
		
		ChangePose(GirlsAnim.Status.Standing);
	}

    void Start()
    {
		// Captured once here. Both the idle hop and the jump return to this position.
		originalPos = this.transform.localPosition;
		nextTime = Time.time + duration;
		stepDownTime = 0;
		if(null == uiSprite)
		{
			uiSprite = GetComponent<UISprite>();
		}
		ChangePose(GirlsAnim.Status.Standing);
    }

	void Update()
	{
		// Hops only while time remains and the game is not paused. Example: started at t=0, the
		// first hop comes after t=1, rises 2 units and drops back 0.1 s later.
		if(nextTime < Time.time && 0 < SimpleSingleton<TimeManager>.GetInstance.GetRemainingTime && false == SimpleSingleton<TimeManager>.GetInstance.IsPause)
		{
			Vector3 pos = this.transform.localPosition;
			pos.y += stepHeight;
			this.transform.localPosition = pos;

			stepDownTime = Time.time +  stepDuration;

			nextTime = Time.time + duration;
		}

		// A stepDownTime of 0 means no drop-back is pending.
		if(0 < stepDownTime && stepDownTime < Time.time)
		{
			this.transform.localPosition = originalPos;
			stepDownTime = 0;
		}
	}
	
	/// <summary>
	/// Shows _07, _08 and _09 after delays of 0.16, 0.16 and 0.192 s, then fires the stomp effect.
	/// </summary>
	IEnumerator animationCoroutine()
	{
		yield return new WaitForSeconds(animatinonWait);
		uiSprite.spriteName = atlasName+"_07";
		yield return new WaitForSeconds(animatinonWait);
		uiSprite.spriteName = atlasName+"_08";
		yield return new WaitForSeconds(animatinonWait*1.2f);
		uiSprite.spriteName = atlasName+"_09";
		
		if(null != StompEffect)
		{
			StompEffect.StartEffect(type);
		}
	}

	public void ChangePose(GirlsAnim.Status pose)
	{
		// Until a UISprite is found, pose changes are ignored.
		if(null == uiSprite)
		{
			return;
		}

		bool jumpAnim = false;
		string resourcePath = "chara_1001";
		resourcePath = atlasName;
	
		switch(pose)
		{
		case GirlsAnim.Status.Standing:
			resourcePath += "_01";
			break;
		case GirlsAnim.Status.Jump1:
			resourcePath += "_02";
            jumpAnim = true;
			break;
		case GirlsAnim.Status.Jump2:
			resourcePath += "_03";
            jumpAnim = true;
			break;
		case GirlsAnim.Status.Jump3:
			resourcePath += "_04";
            jumpAnim = true;
			break;
		case GirlsAnim.Status.Jump4:
			resourcePath += "_05";
            jumpAnim = true;
			break;
		case GirlsAnim.Status.Anime6_9:
			resourcePath += "_06";
			StartCoroutine(animationCoroutine());
			break;
		// Shows _10 at once and also lands on it. completeJumpDown then returns this pose to
		// standing.
		case GirlsAnim.Status.Jump10_4:
			uiSprite.spriteName = atlasName+"_10";
			resourcePath += "_10";
            jumpAnim = true;
			break;
		}

        if(jumpAnim == true)
        {
	        // Held until the top of the jump, where completeJumpUp applies it.
	        nextSpriteName = resourcePath;

	        // Starts from the current height, so a jump begun mid-hop still reaches 60 above
	        // originalPos.
	        iTween.ValueTo(
	            gameObject, 
	            iTween.Hash(
	                "from",      transform.localPosition.y, 
	                "to",        originalPos.y + jumpHeight,
	                "easetype",  iTween.EaseType.easeOutSine,
	                "time",      jumpDuration/2,
	                "looptype",  iTween.LoopType.none,
	                "delay",     0,
	                "onupdate",  "applyValue",
	                "oncomplete", "completeJumpUp"
	            )
	        );
        }
        else
        {
	        uiSprite.spriteName = resourcePath;
        }

		// Recorded for completeJumpDown, which checks for Jump10_4.
		currentStatus = pose;
	}


	/// <summary>
	/// Called by name from the iTween hashes, so renaming it breaks both tweens.
	/// </summary>
	public void applyValue(float y)
	{
		Vector3 pos = transform.localPosition;
		pos.y = y;
		transform.localPosition = pos;
	}

	public void completeJumpUp()
	{
        uiSprite.spriteName = nextSpriteName;
        iTween.ValueTo(
            gameObject, 
            iTween.Hash(
                "from",      transform.localPosition.y, 
                "to",        originalPos.y,
                "easetype",  iTween.EaseType.easeInSine,
                "time",      jumpDuration/2,
                "looptype",  iTween.LoopType.none,
                "delay",     0,
                "onupdate",  "applyValue",
                "oncomplete", "completeJumpDown"
            )
        );
	}

	/// <summary>
	/// Called by name as the down tween's oncomplete.
	/// </summary>
	public void completeJumpDown()
	{
        // Other jump poses keep their landing sprite.
        if(currentStatus == GirlsAnim.Status.Jump10_4)
        {
            ChangePose(GirlsAnim.Status.Standing);
        }

		if(null != StompEffect)
		{
            StompEffect.StartEffect(type);
		}
	}

}
