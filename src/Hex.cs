/*
 * Represents one playable board piece. On wake it picks a random element and shows the matching
 * sprite, then runs its selection, fall and guide tweens when the Board and input code call
 * OnSelect, OnFallBegin, OnFallOver and the like. While an ice shield holds points, the piece
 * cannot be selected; it listens to the Board's OnSelectionGuardBreak event and loses a point when
 * a selection touches a neighbouring cell. Destroy runs the one-shot skill hook, awards score,
 * spawns effects and cracks the background cell's ice before removing the object, and subclasses
 * override executeSkill, Destroy and Awake.
 */
using UnityEngine;
using System.Collections.Generic;


public class Hex : MonoBehaviour
{
	public enum FromType
	{
		None = 0,
		fromLeftTop = 1,
		fromRightTop = 2,
		fromLeftBottom = 3,
		fromRightBottom = 4,
		fromTop = 5,
		fromBottom = 6
	};

	public UISprite Sprite;
	public Board.ItemTypes Type;
	public Board.ItemElements Element;
	public string DestroySE = string.Empty;
	public GameObject DestroyFXPrefab;
	private TweenScale touchTweenScale;
	private TweenScale fallTweenScale;
	public TweenScale HexFrameTweenScale;
	public TweenAlpha HexFrameTweenAlpha;
	public TweenAlpha HexGuideTweenAlpha;
	public TweenColor HexHanabiTweenColor;
	public bool IsReadyForSelection;
	private bool isMarkedForDestroy;
	private int iceShieldPoint;

	/// <summary>
	/// Any assignment, even false, dims the sprite to half alpha; the only caller here sets true.
	/// </summary>
	public bool IsMarkedForDestroy
	{
		get { return isMarkedForDestroy; }
		private set
		{
			Sprite.alpha = 0.5f;
			isMarkedForDestroy = value;
		}
	}

	public FromType fromType { get; set; }

	/// <summary>
	/// Selection needs the piece not queued for destruction, landed from its fall, and free of ice.
	/// </summary>
	public virtual bool CanBeSelected
	{
		get { return !IsMarkedForDestroy && IsReadyForSelection && iceShieldPoint == 0; }
	}

	protected virtual void Awake()
	{
		// Int Random.Range excludes its upper bound, so with N ItemElements values this picks an
		// integer from 1 to N-1 and never casts 0 to an element.
		ChangeElement((Board.ItemElements)Random.Range(1, System.Enum.GetValues(typeof(Board.ItemElements)).Length));
		Sprite.transform.localScale = new Vector2(0.95f, 0.95f);
	}

	public virtual void ChangeElement(Board.ItemElements inElement)
	{
		Element = inElement;
		refreshVisual();
	}

	// Use this for initialization
	void Start()
	{
		// Tweens are told apart by tweenGroup, with 0 for the touch pulse and 1 for the landing
		// pulse; if several share a group the last one found wins, and a missing one stays null
		// and is skipped by the null checks below.
		TweenScale[] TScales = GetComponents<TweenScale>();
		foreach (TweenScale TS in TScales)
		{
			if (TS.tweenGroup == 0)
			{
				touchTweenScale = TS;
			}
			if (TS.tweenGroup == 1)
			{
				fallTweenScale = TS;
			}
		}
	}

	public virtual void refreshVisual()
	{
		Sprite.spriteName = GetSpriteNameFromType(Element);
	}

	public virtual void setIceShield(int shieldPoint = 1)
	{
		// Subscription happens only on the change from no ice to ice, so calling again while iced
		// just overwrites the point count without adding a second handler.
		if (iceShieldPoint == 0)
		{
			SimpleSingleton <Board>.GetInstance.OnSelectionGuardBreak += OnSelectionIceBreak;

			Sprite.spriteName = GetIceSpriteNameFromType(Element);
		}
		iceShieldPoint = shieldPoint;
	}

	/// <summary>
	/// Each selection lowers the shield by at most one point, because the loop stops at the first
	/// selected cell that neighbours this piece; at zero it unsubscribes, and refreshVisual swaps
	/// the ice sprite back to the normal one.
	/// </summary>
	void OnSelectionIceBreak(List<GameObject> selectZone)
	{
		int currentColumn = 0;
		int currentLine = 0;
		SimpleSingleton <Board>.GetInstance.getCoordFromHexObject(this.gameObject, out currentColumn, out currentLine);

		foreach (GameObject element in selectZone)
		{
			int checkColumn = 0;
			int checkLine = 0;
			SimpleSingleton <Board>.GetInstance.getCoordFromClickableObject(element,out checkColumn, out checkLine );
			if (SimpleSingleton <Board>.GetInstance.IsNeighbour(currentColumn, currentLine, checkColumn, checkLine))
			{
				iceShieldPoint--;
				if (iceShieldPoint <= 0)
				{
					SimpleSingleton <Board>.GetInstance.OnSelectionGuardBreak -= OnSelectionIceBreak;
					refreshVisual();
				}
				break;
			}
		}
	}

	public void OnSelect()
	{
		if (touchTweenScale != null)
		{
			touchTweenScale.ResetToBeginning();
			touchTweenScale.PlayForward();
		}

		if (HexFrameTweenScale != null)
		{
			HexFrameTweenScale.ResetToBeginning();
			HexFrameTweenScale.PlayForward();
		}

		if (HexFrameTweenAlpha != null)
		{
			// The frame alpha is snapped to its start value rather than played; OnUnselect plays
			// it forward from the beginning.
			HexFrameTweenAlpha.value = HexFrameTweenAlpha.from;
		}
	}

	public void OnUnselect()
	{
		if (HexFrameTweenAlpha != null)
		{
			HexFrameTweenAlpha.ResetToBeginning();
			HexFrameTweenAlpha.PlayForward();
		}
	}

	public void OnFallBegin()
	{
		IsReadyForSelection = false;
	}

	public void OnFallOver()
	{
		IsReadyForSelection = true;
		// Iced pieces still get IsReadyForSelection but skip the landing pulse.
		if (fallTweenScale != null && iceShieldPoint == 0)
		{
			fallTweenScale.ResetToBeginning();
			fallTweenScale.PlayForward();
		}
	}

	public void OnAddedToDestroyList(Board.HexDestroyReason destroyReason)
	{
		// The reason is ignored; marking only dims the sprite and removes the piece from
		// CanBeSelected.
		IsMarkedForDestroy = true;
	}

	protected virtual void AddScore(int scoreValueToGive, BoardScoreUI.ScoreFrom scoreOrigin = BoardScoreUI.ScoreFrom.Validation)
	{
		SimpleSingleton <PuzzleUIManager>.GetInstance.BoardScoreUI.spawnScoreText(transform, scoreValueToGive, ScoreTimeOffset, scoreOrigin);
		SimpleSingleton <ScoreManager>.GetInstance.AddScore(scoreValueToGive);
	}

	#region  destruction
	public virtual bool Destroy(int currentColumn, int currentLine, Board.HexDestroyReason destroyReason)
	{
		// A DeadLock removal skips the skill, score, effects, skill counting, sound and background
		// crack, and only unsubscribes and removes the object.
		if (destroyReason != Board.HexDestroyReason.DeadLock)
		{
			// Execute any skill before destroying
			ExecuteSkill(currentColumn, currentLine);

			// Add the score 
			if (scoreToGive > 0)
			{
				// Example: scoreToGive 100, rate 1.0, NowHanabicombo 3 and magnification 1.0 give
				// 100 * (1 + 2 * 0.2) = 140; a combo of 1 leaves the factor at 1, and the int cast
				// truncates fractions.
				AddScore((int)(scoreToGive * ScoreManager.getCurrentScoreRate(Element) * (1d + ((ScoreManager.NowHanabicombo - 1) * 0.2))* SimpleSingleton <ScoreUpSkillTimeManager>.GetInstance.GetScoreMagnification (Element)), BoardScoreUI.ScoreFrom.Validation);
			}

			//Launch particules
			Vector3 destroyFXPosition = this.transform.position;
			destroyFXPosition.z--;
			GameObject destroyParticules = Instantiate(DestroyFXPrefab, destroyFXPosition, Quaternion.identity) as GameObject;
			// Parenting the particles to this piece's parent keeps them alive after the piece's
			// object is destroyed below.
			destroyParticules.transform.parent = this.transform.parent;
            // マスを１消したことを通知
            SimpleSingleton<CharacterSkillManager>.GetInstance.CountPiece(Element);

			if (DestroySE != string.Empty) {
				SoundMaster.PlaySound(DestroySE);
			}
		}

		if (iceShieldPoint > 0)
		{
			SimpleSingleton <Board>.GetInstance.OnSelectionGuardBreak -= OnSelectionIceBreak;
		}
		// The one-argument call resolves to UnityEngine.Object.Destroy, not this override; Unity
		// removes the object at the end of the frame, so the lines after it still run.
		Destroy(gameObject);
		// bg
		if (destroyReason != Board.HexDestroyReason.DeadLock)
		{

			// Calls CrashBackHex on the background cell at the same column and line, which removes
			// one point of that cell's ice.
			SimpleSingleton <Board>.GetInstance.ClickableZones[currentColumn][currentLine].GetComponent <HexBackground>().CrashBackHex();
		}

		return true;
	}
	#endregion

	#region skill
	public bool isSkillExecuted;
	public void ExecuteSkill(int currentColumn, int currentLine)
	{
		if (!isSkillExecuted)
		{
			isSkillExecuted = true;
			executeSkill(currentColumn, currentLine);
		}
	}
	protected virtual void executeSkill(int currentColumn, int currentLine)
	{
	}
	#endregion

	#region Utils
	public static Color GetColorFromType(Board.ItemElements Type)
	{
		Color col = Color.black;
		switch (Type)
		{
			case Board.ItemElements.Machi:
				col = new Color(245.0f / 255.0f, 163.0f / 255.0f, 35.0f / 255.0f);
			break;
			case Board.ItemElements.Tami:
				col = new Color(130.0f / 255.0f, 150.0f / 255.0f, 210.0f / 255.0f);
			break;
			case Board.ItemElements.Yaya:
				col = new Color(235.0f / 255.0f, 97.0f / 255.0f, 131.0f / 255.0f);
			break;
			case Board.ItemElements.Naru:
				col = new Color(255.0f / 255.0f, 180.0f / 255.0f, 230.0f / 255.0f);
			break;
			case Board.ItemElements.Hana:
				col = new Color(131.0f / 255.0f, 190.0f / 255.0f, 234.0f / 255.0f);
			break;
		}
		return col;
	}

	public static string GetSpriteNameFromType(Board.ItemElements Type)
	{
		// Unlisted elements return an empty sprite name; GetIceSpriteNameFromType maps the same
		// elements to the ice sprites.
		string SpriteName = string.Empty;
		switch (Type)
		{
			case Board.ItemElements.Tami:
				SpriteName = "coin_0004";
			break;
			case Board.ItemElements.Machi:
				SpriteName = "coin_0005";
			break;
			case Board.ItemElements.Yaya:
				SpriteName = "coin_0003";
			break;
			case Board.ItemElements.Hana:
				SpriteName = "coin_0002";
			break;
			case Board.ItemElements.Naru:
				SpriteName = "coin_0001";
			break;
		}
		return SpriteName;
	}

	public static string GetIceSpriteNameFromType(Board.ItemElements Type)
	{
		string SpriteName = string.Empty;
		switch (Type)
		{
			case Board.ItemElements.Tami:
				SpriteName = "ice4";
			break;
			case Board.ItemElements.Machi:
				SpriteName = "ice5";
			break;
			case Board.ItemElements.Yaya:
				SpriteName = "ice3";
			break;
			case Board.ItemElements.Hana:
				SpriteName = "ice2";
			break;
			case Board.ItemElements.Naru:
				SpriteName = "ice1";
			break;
		}
		return SpriteName;
	}

	public void SetGuideAnimPlay(bool play)
	{
		if (HexGuideTweenAlpha != null)
		{
			if (play)
			{
				// A play request only restarts the tween when it is not already running, so
				// repeated calls do not reset it; tweenFactor 0 makes it start from the beginning.
				if (!HexGuideTweenAlpha.isActiveAndEnabled)
				{
					UITweener Tweener = HexGuideTweenAlpha.GetComponent <UITweener>();
					Tweener.tweenFactor = 0;
					HexGuideTweenAlpha.PlayForward();
				}
			}
			else
			{
				// Stopping disables the tween and snaps its value back to from, leaving the guide
				// at its start alpha.
				if (HexGuideTweenAlpha.isActiveAndEnabled)
				{
					HexGuideTweenAlpha.enabled = false;
				}
				HexGuideTweenAlpha.value = HexGuideTweenAlpha.from;
			}
		}
	}
	#endregion

	public void SetHanabiAnimPlay(bool play)
	{
		if (HexHanabiTweenColor != null)
		{
			if (play)
			{
				if (!HexHanabiTweenColor.isActiveAndEnabled)
				{
					UITweener Tweener = HexHanabiTweenColor.GetComponent <UITweener>();
					Tweener.tweenFactor = 0;
					HexHanabiTweenColor.PlayForward();
				}
			}
			else
			{
				if (HexHanabiTweenColor.isActiveAndEnabled)
				{
					HexHanabiTweenColor.enabled = false;
				}
				HexHanabiTweenColor.value = HexHanabiTweenColor.from;
			}
		}
	}

	public void StopHexFrameTweenScale()
	{
		if (HexFrameTweenScale != null)
		{
			HexFrameTweenScale.enabled = false;
		}
	}
	public int scoreToGive;
	protected float ScoreTimeOffset;
    public Hanabi.ItemHanabi hanabiType = Hanabi.ItemHanabi.None;
}
