/*
 * Plays the draw animation, then shows the drawn cards and their fuse results. A state machine
 * driven from Update moves through tap, background, hand animation, a scaling flash, card reveal
 * and fuse display, using the Phases order as IDs 0 to 5. Results come from GachaController's
 * static lists. A single card is shown big, and its close button leads either to a fuse dialog or
 * back to MyPage. Several cards appear in a grid 0.25 s apart, pausing on first-time cards. Fuse
 * dialogs then appear one at a time before the back button.
 */
using System;
using System.Collections;
using UnityEngine;

public class GachaMovieController : MonoBehaviour
{
	public enum Phases
	{
		Tap,
		BGFade,
		HandAnimation,
		Alpha,
		ApeearCard,
		FuseCard
	}

	public GameObject BackBG;

	public GameObject FrontBG;

	public GameObject Hand;

	public GameObject Alpha;

	public GameObject TapLabel;

	public CardDetailDialog BigCard;

	public GameObject CardGrid;

	public GameObject BackButton;

	public GameObject AlphaBG;

	public GameObject CardTest;

	public GameObject[] EffectParticle;

	public GameObject[] AlphaImage;

	private bool FuseFlag;

	public AnimationCurve AlphaCurbe;

	private bool ResultButtonFlag;

	private bool eveFinished;

	private int cardIndex;

	private System.Collections.Generic.List<GachaFuseBase> BeforeLists = new System.Collections.Generic.List<GachaFuseBase>();

	private System.Collections.Generic.List<GachaFuseBase> AfterLists = new System.Collections.Generic.List<GachaFuseBase>();

	private StateMachine stateMachine = new StateMachine();

	/// <summary>
	/// Static, so it survives scene loads; LoadTitle can redirect to Title at most once while the
	/// app runs.
	/// </summary>
	private static bool once = true;

	/// <summary>
	/// Returns true only when it starts the Title load, which happens when no SoundMaster object
	/// exists and once is still set.
	/// </summary>
	public static bool LoadTitle()
	{
		UnityEngine.Object obj = UnityEngine.Object.FindObjectOfType(typeof(SoundMaster));
		if (obj == null && once)
		{
			UnityEngine.Application.LoadLevel("Title");
			once = false;
			return true;
		}
		return false;
	}

	private void Awake()
	{
		SoundMaster.StopMusic();
		BackButton.SetActive(false);
		// State IDs follow the Phases order, and state 0 waits for a tap.
		stateMachine.AddState(0, onEnter_Tap, Update_Tap, onExit_Tap);
		stateMachine.AddState(1, onEnter_BGFade, Update_BGFade, onExit_BGFade);
		stateMachine.AddState(2, onEnter_HandAnimation, Update_HandAnimation, onExit_HandAnimation);
		stateMachine.AddState(3, onEnter_Alpha, Update_Alpha, onExit_Alpha);
		stateMachine.AddState(4, onEnter_ApeearCard, Update_AppearCard, onExit_AppearCard);
		stateMachine.AddState(5, onEnter_FuseCard, Update_FuseCard, onExit_FuseCard);
		stateMachine.SetState(0);
	}

	private void Start()
	{
		this.BackBG.GetComponent<UITexture>().mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/bg");
		this.FrontBG.GetComponent<UITexture>().mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/bg0");
		GameObject gameObject = AssetLoader.LoadAsset<GameObject>("GachaMovie_Atlas/GachaMovieAtlas");
		this.Hand.GetComponent<UISprite>().atlas = gameObject.GetComponent<UIAtlas>();
	}

	private void Update()
	{
		stateMachine.Update();
	}

	private void onEnter_Tap()
	{
	}

	private void Update_Tap()
	{
		// A press of mouse button 0 hides the prompt, moves to the background phase and starts the
		// music without looping.
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			this.TapLabel.SetActive(false);
			this.stateMachine.SetState(1);
			SoundMaster.PlayMusic("BGM/BGM06", false);
		}
	}

	private void onExit_Tap()
	{
	}

	private void onEnter_BGFade()
	{
		this.FrontBG.SetActive(true);
	}

	/// <summary>
	/// Moves on to the hand animation on the first update after FrontBG was shown.
	/// </summary>
	private void Update_BGFade()
	{
		stateMachine.SetState(2);
	}

	private void onExit_BGFade()
	{
	}

	private void onEnter_HandAnimation()
	{
		Hand.SetActive(true);
	}

	private void Update_HandAnimation()
	{
		// Stays in this state until the sprite animation stops playing.
		if (!Hand.GetComponent<UISpriteAnimation>().isPlaying)
		{
			stateMachine.SetState(3);
		}
	}

	private void onExit_HandAnimation()
	{
	}

	/// <summary>
	/// This state does not advance from Update. Instead alphaEnd, registered on the TweenScale
	/// finish, moves to card reveal.
	/// </summary>
	private void onEnter_Alpha()
	{
		Alpha.SetActive(true);
		EventDelegate item = new EventDelegate(this, "alphaEnd");
		Alpha.GetComponentInChildren<TweenScale>().onFinished.Add(item);
	}

	private void Update_Alpha()
	{
	}

	private void onExit_Alpha()
	{
	}

	private void alphaEnd()
	{
		stateMachine.SetState(4);
	}

	private void onEnter_ApeearCard()
	{
		Alpha.SetActive(false);
		Hand.SetActive(false);
		StartCoroutine(ShowResultRoutine());
	}

	private void Update_AppearCard()
	{
	}

	private void onExit_AppearCard()
	{
	}

	private void onEnter_FuseCard()
	{
		StartCoroutine(ShowFuseCardRoutine());
	}

	private void Update_FuseCard()
	{
	}

	private void onExit_FuseCard()
	{
	}

	/// <summary>
	/// A null result list ends the routine without moving to the fuse state. With one card, the
	/// fuse lists are copied here, and the close button's handler depends on the first after
	/// record's fuse_flg. With several cards, ResultCardRoutine copies the lists at its end. Either
	/// way, the state then moves to FuseCard.
	/// </summary>
	private IEnumerator ShowResultRoutine()
	{
		if (GachaController.ResultCards == null)
		{
			yield break;
		}
		if (GachaController.ResultCards.Count == 1)
		{
			SoundMaster.PlaySound("SE/SE01");
			BeforeLists = GachaController.BeforeLists;
			AfterLists = GachaController.AfterLists;
			BigCard.Card = GachaController.ResultCards[0];
			BigCard.gameObject.SetActive(true);
			if (AfterLists != null && AfterLists[0].fuse_flg)
			{
				EventDelegate eve2 = new EventDelegate(this, "BackButtonForOneCard");
				EventDelegate.Set(BigCard.CloseButton.GetComponent<UIEventTrigger>().onClick, eve2);
			}
			else
			{
				EventDelegate eve3 = new EventDelegate(this, "BackButtonClicked");
				EventDelegate.Set(BigCard.CloseButton.GetComponent<UIEventTrigger>().onClick, eve3);
			}
		}
		else
		{
			yield return StartCoroutine(ResultCardRoutine());
		}
		stateMachine.SetState(5);
	}

	/// <summary>
	/// After the big card shrinks away, shows a fuse dialog for the first record. Level 10 with
	/// nonzero submoney shows the max panel; an unchanged level shows exp. Any other case shows
	/// level, piece and brightness. Example: before lv 3 exp 40 and after lv 3 exp 90 shows the exp
	/// panel with 40 and 90. Confirming returns to MyPage.
	/// </summary>
	private void BackButtonForOneCard()
	{
		EventDelegate.Add(BigCard.GetComponentInChildren<TweenScale>().onFinished, delegate
		{
			UnityEngine.Object.DestroyObject(BigCard.gameObject);
			FuseDialog fuseDialog = FuseDialog.Show(FuseDialog.DialogMode.OK);
			if (AfterLists[0].lv == 10 && AfterLists[0].submoney != 0)
			{
				fuseDialog.LevelUpObject.SetActive(false);
				fuseDialog.ExpUpObject.SetActive(false);
				fuseDialog.FuseMaxObject.SetActive(true);
				fuseDialog.SubMoney = AfterLists[0].submoney.ToString();
			}
			else if (BeforeLists[0].lv == AfterLists[0].lv)
			{
				fuseDialog.LevelUpObject.SetActive(false);
				fuseDialog.ExpUpObject.SetActive(true);
				fuseDialog.FuseMaxObject.SetActive(false);
				fuseDialog.EXP = string.Format(Localization.Get("before_after"), BeforeLists[0].exp, AfterLists[0].exp);
			}
			else
			{
				fuseDialog.LevelUpObject.SetActive(true);
				fuseDialog.ExpUpObject.SetActive(false);
				fuseDialog.FuseMaxObject.SetActive(false);
				fuseDialog.Level = string.Format(Localization.Get("before_after"), BeforeLists[0].lv, AfterLists[0].lv);
				fuseDialog.Piece = string.Format(Localization.Get("before_after"), BeforeLists[0].card_piece, AfterLists[0].card_piece);
				fuseDialog.Bright = string.Format(Localization.Get("before_after"), BeforeLists[0].card_bright, AfterLists[0].card_bright);
			}
			fuseDialog.CardName = BigCard.Card.name_jp;
			fuseDialog.Confirmed = BackButtonClicked;
		});
		BigCard.GetComponentInChildren<TweenScale>().PlayReverse();
	}

	/// <summary>
	/// Fills the grid's UserCard slots in result order, including inactive slots, and shows nothing
	/// when there is at most one slot. Card i uses cards[i], EffectParticle[i] and AlphaImage[i],
	/// so each array needs at least as many entries as there are results.
	/// </summary>
	private IEnumerator ResultCardRoutine()
	{
		UserCard[] cards = CardGrid.GetComponentsInChildren<UserCard>(true);
		int i = 0;
		while (i < GachaController.ResultCards.Count)
		{
			if (cards.Length > 1)
			{
				cards[i].Card = GachaController.ResultCards[i];
				ResultButtonFlag = false;
				// A first-time card fades in AlphaBG and then polls every frame until
				// ResultButtonClick sets ResultButtonFlag from the big card's close button.
				if (GachaController.ResultCards[i].firstget)
				{
					cardIndex = i;
					AlphaBG.SetActive(true);
					TweenAlpha twAlpha = AlphaBG.GetComponent<TweenAlpha>();
					twAlpha.ResetToBeginning();
					twAlpha.PlayForward();
					while (!ResultButtonFlag)
					{
						yield return 0;
					}
					if (ResultButtonFlag)
					{
						BigCard.gameObject.SetActive(false);
						cards[i].gameObject.SetActive(true);
						EffectParticle[i].SetActive(true);
						AlphaImage[i].SetActive(true);
						AlphaImage[i].GetComponent<TweenAlpha>().animationCurve = AlphaCurbe;
						yield return new WaitForSeconds(0.25f);
					}
				}
				else
				{
					cards[i].gameObject.SetActive(true);
					EffectParticle[i].SetActive(true);
					AlphaImage[i].SetActive(true);
					AlphaImage[i].GetComponent<TweenAlpha>().animationCurve = AlphaCurbe;
					yield return new WaitForSeconds(0.25f);
				}
			}
			i++;
		}
		BeforeLists = GachaController.BeforeLists;
		AfterLists = GachaController.AfterLists;
	}

	/// <summary>
	/// Shows the first-time card at cardIndex as the big card. Its close button is wired to
	/// ResultButtonClick, which lets ResultCardRoutine continue.
	/// </summary>
	public void AlphaReverseFinish()
	{
		SoundMaster.PlaySound("SE/SE01");
		BigCard.Card = GachaController.ResultCards[cardIndex];
		BigCard.gameObject.SetActive(true);
		EventDelegate del = new EventDelegate(this, "ResultButtonClick");
		EventDelegate.Set(BigCard.CloseButton.GetComponent<UIEventTrigger>().onClick, del);
	}

	private void ShowBigCard(int index)
	{
	}

	private void ResultButtonClick()
	{
		ResultButtonFlag = true;
	}

	/// <summary>
	/// A null AfterLists ends the routine without showing the back button.
	/// </summary>
	private IEnumerator ShowFuseCardRoutine()
	{
		if (AfterLists == null)
		{
			yield break;
		}
		yield return StartCoroutine(FuseCardRoutine());
		BackButton.SetActive(true);
	}

	/// <summary>
	/// Walks the after records by index and skips those with fuse_flg false. It uses the same three
	/// dialog layouts as BackButtonForOneCard and waits for FuseOK before moving on. The card name
	/// comes from a BaseCard built from the after record's card_id.
	/// </summary>
	private IEnumerator FuseCardRoutine()
	{
		int i = 0;
		while (i < AfterLists.Count)
		{
			if (GachaController.AfterLists[i].fuse_flg)
			{
				FuseFlag = false;
				FuseDialog dialog = FuseDialog.Show(FuseDialog.DialogMode.OK);
				if (AfterLists[i].lv == 10 && AfterLists[i].submoney != 0)
				{
					dialog.LevelUpObject.SetActive(false);
					dialog.ExpUpObject.SetActive(false);
					dialog.FuseMaxObject.SetActive(true);
					dialog.SubMoney = AfterLists[i].submoney.ToString();
				}
				else if (GachaController.BeforeLists[i].lv == GachaController.AfterLists[i].lv)
				{
					dialog.LevelUpObject.SetActive(false);
					dialog.ExpUpObject.SetActive(true);
					dialog.FuseMaxObject.SetActive(false);
					dialog.EXP = string.Format(Localization.Get("before_after"), GachaController.BeforeLists[i].exp, GachaController.AfterLists[i].exp);
				}
				else
				{
					dialog.LevelUpObject.SetActive(true);
					dialog.ExpUpObject.SetActive(false);
					dialog.FuseMaxObject.SetActive(false);
					dialog.Level = string.Format(Localization.Get("before_after"), GachaController.BeforeLists[i].lv, GachaController.AfterLists[i].lv);
					dialog.Piece = string.Format(Localization.Get("before_after"), GachaController.BeforeLists[i].card_piece, GachaController.AfterLists[i].card_piece);
					dialog.Bright = string.Format(Localization.Get("before_after"), GachaController.BeforeLists[i].card_bright, GachaController.AfterLists[i].card_bright);
				}
				BaseCard card = new BaseCard(GachaController.AfterLists[i].card_id);
				dialog.CardName = card.name_jp;
				dialog.Confirmed = delegate
				{
					FuseOK();
				};
				while (!FuseFlag)
				{
					yield return 0;
				}
			}
			i++;
		}
	}

	private void FuseOK()
	{
		TELDAZASoundMaster.OK();
		FuseFlag = true;
	}

	private void BackButtonClicked()
	{
		TELDAZASoundMaster.OK();
		// Stores the current scene's name as the previous scene before MyPage loads.
		TELDAZAUser.prevSceneName = UnityEngine.Application.loadedLevelName;
		ScreenTransition.LoadLevel("MyPage");
	}
}
