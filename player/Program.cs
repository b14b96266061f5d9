// The start: does the Unity player's part and no more. It starts the server stand-in, points the
// code's server hosts at it through the proxy setting, registers each scene's root objects, loads
// Title, and then runs the typed commands of standard input, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.OutputEncoding = new UTF8Encoding(false);
			Boot.Start();
			var commands = new Commands(Console.Out);
			string line;
			while ((line = Console.In.ReadLine()) != null)
				if (!commands.Run(line)) break;
			EngineLoop.Quit();
			Boot.Stop();
			return 0;
		}
	}

	/// <summary>The server stand-in, the proxy setting, the scenes, and the first scene.</summary>
	public static class Boot
	{
		public static GameServer.Server Server { get; private set; }

		public static void Start()
		{
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
			Server = new GameServer.Server(data, () => LannoVelConstants.encryptionKey, () => LannoVelConstants.ivS);
			Server.Start();
			WebRequest.DefaultWebProxy = Server.Proxy;
			EngineLoop.SceneLoaded -= PrintScene;
			EngineLoop.SceneLoaded += PrintScene;
			Scenes.Register();
			EngineLoop.LoadScene("Title");
		}

		static void PrintScene(string name)
		{
			Debug.Log("[scene] " + name);
			if (name == "Main") Scenes.SetUpRound();
			if (name == "GachaMovie") Scenes.SetUpGachaMovie();
		}

		public static void Stop()
		{
			if (Server != null) Server.Stop();
			Server = null;
		}
	}

	/// <summary>The root objects of each scene the code loads, each with its component types.</summary>
	public static class Scenes
	{
		static Type[] Root(params Type[] types) { return types; }
		static Type Own(string name) { return typeof(MyPageController).Assembly.GetType(name); }

		public static void Register()
		{
			Type[] camera = Root(typeof(UIRoot), typeof(UIPanel), typeof(Camera), typeof(UICamera));
			EngineLoop.RegisterScene("Title",
				Root(typeof(DebugMenu)),
				Root(typeof(GoogleAnalytics)),
				Root(typeof(OnlineConstants)),
				Root(typeof(OnlineInitialize), typeof(LannoVel)),
				camera);
			EngineLoop.RegisterScene("AssetDownLoading", Root(Own("ManagedAssetBundle")), camera);
			EngineLoop.RegisterScene("MyPage", Root(typeof(MyPageController)), Root(typeof(Header)), Root(typeof(TextPromptController)), camera);
			EngineLoop.RegisterScene("GameLoading", Root(typeof(GameLoading)), camera);
			EngineLoop.RegisterScene("Main", Root(typeof(PhaseManager)), Root(typeof(Board)), Root(typeof(UIManager)), Root(typeof(PuzzleUIManager)),
				Root(typeof(TimeManager)), Root(typeof(ScoreManager)), Root(typeof(CharacterSkillManager)), Root(typeof(FeverController)),
				Root(typeof(ScoreUpSkillTimeManager)), Root(typeof(InputController)), Root(typeof(SkillCutInEffect)), Root(typeof(BonusCutInEffect)),
				Root(typeof(Top2D)), Root(typeof(SelectionLineController)), Root(typeof(TimerUI)), Root(typeof(MenuButton)), Root(typeof(DebugSkillMenu)), camera);
			// The server test screen, a scene of its own the makers load by hand.
			EngineLoop.RegisterScene("GameServerKJTest", Root(typeof(GameServerKJTest)), camera);
			EngineLoop.RegisterScene("GachaMovie", Root(typeof(GachaMovieController)), camera);
			EngineLoop.RegisterScene("Maintenance", Root(typeof(Maintenance)), camera);

			// The prefabs whose root script the code does not ask for by GetComponent: it runs itself.
			Placeholders.RegisterPrefab("MyPageController.StageSelectPrefab", typeof(StageSelectController), typeof(StageDataInitializer));
			Placeholders.RegisterPrefab("MyPageController.CharaPrefab", typeof(MypageCharaController));
			Placeholders.RegisterPrefab("MypageCharaController.TeamEditPrefab", typeof(DeckController));
			Placeholders.RegisterPrefab("MyPageController.TeamEditPrefab", typeof(DeckController));
			Placeholders.RegisterPrefab("MyPageController.TeamSetPrefab", typeof(TeamEditController));
			// The lesson screen: its five characters in the server's order, and the cost label that
			// LessonLevelUp finds by its name.
			Action<GameObject> lesson = screen =>
			{
				var controller = screen.AddComponent<LessonController>();
				foreach (GameObject extra in controller.lessonChara.Skip(5)) UnityEngine.Object.DestroyImmediate(extra);
				controller.lessonChara = controller.lessonChara.Take(5).ToArray();
				var order = new[] { LessonController.CharaState.naru, LessonController.CharaState.yaya, LessonController.CharaState.hana,
					LessonController.CharaState.tami, LessonController.CharaState.mati };
				for (int i = 0; i < 5; i++) controller.lessonChara[i].GetComponent<LessonCharacter>().State = order[i];
				new GameObject("needMoney", typeof(UILabel)).transform.parent = screen.transform;
			};
			Placeholders.RegisterPrefab("MypageCharaController.LessonPrefab", lesson);
			Placeholders.RegisterPrefab("MyPageController.LessonPrefab", lesson);
			Placeholders.RegisterPrefab("MyPageController.LessonAnimPrefab", typeof(LessonLevelUpAnim));
			Placeholders.RegisterPrefab("MyPageController.GachaPrefab", typeof(GachaController));
			Placeholders.RegisterPrefab("MyPageController.ShopPrefab", typeof(MypageShopController));
			Placeholders.RegisterPrefab("MyPageController.OptionMenuPrefab", typeof(OtherMenu2Controller));
			// The help menu's nickname dialog is the title's input dialog without the title's selection
			// panel and initializer, which it has only on the title.
			Action<GameObject> help = menu =>
			{
				InputDialog nickname = menu.AddComponent<OtherMenuDetailController>().NameChangeDialog.AddComponent<InputDialog>();
				UnityEngine.Object.DestroyImmediate(nickname.OnlineInitializeObj.gameObject);
				UnityEngine.Object.DestroyImmediate(nickname.SelectPanel);
			};
			Placeholders.RegisterPrefab("OtherMenu2Controller.OtherMenuDetailPrefab", help);
			Placeholders.RegisterPrefab("NarukoInformationy.OtherMenuDetailPrefab", help);
			Placeholders.RegisterPrefab("HowToPlayController.OtherMenuDetailPrefab", help);
			Placeholders.RegisterPrefab("OtherMenuDetailController.NarukoInformationyPrefab", typeof(NarukoInformationy));
			Placeholders.RegisterPrefab("MyPageController.MailDialogPrefab", typeof(MailController));
			Placeholders.RegisterPrefab("MyPageController.InformationPrefab", typeof(InformationController));
			Placeholders.RegisterPrefab("MyPageController.NewsDetailsPrefab", typeof(NewsDetails));
			Placeholders.RegisterPrefab("MyPageController.LoginBonusPrefab", typeof(LoginBonusInitialize));
			// A ranking's three tabs, each page holding its scroll view, the scroll view its grid, and
			// the page its message label.
			Placeholders.RegisterPrefab("MyPageController.RankingPrefab", panel =>
			{
				RankingPanel ranking = panel.AddComponent<RankingPanel>();
				Nest(ranking.PlayLabel, ranking.WithSelfParent, ranking.RankingWithSelf, ranking.WithSelfGrid, ranking.Top10Parent, ranking.RankingTop10,
					ranking.Top10Grid, ranking.RewardParent, ranking.RankingReward, ranking.RewardGrid);
			});
			Placeholders.RegisterPrefab("MyPageController.EventRankingTransitionPrefab", typeof(EventRankTransition));
			Placeholders.RegisterPrefab("MyPageController.EventRankingPrefab", panel =>
			{
				EventRankingPanel ranking = panel.AddComponent<EventRankingPanel>();
				Nest(ranking.PlayLabel, ranking.WithSelfParent, ranking.RankingWithSelf, ranking.WithSelfGrid, ranking.Top10Parent, ranking.RankingTop10,
					ranking.Top10Grid, ranking.RewardParent, ranking.RankingReward, ranking.RewardGrid);
			});
			Placeholders.RegisterPrefab("OtherMenu2Controller.ContactPrefab", typeof(ContactController));
			Placeholders.RegisterPrefab("OtherMenu2Controller.SerialInputPrefab", typeof(SerialInputController));
			Placeholders.RegisterPrefab("OtherMenuDetailController.HowToPlayPrefab", typeof(HowToPlayController));
			Placeholders.RegisterPrefab("TutorialDetail.HowToPlayPrefab", typeof(HowToPlayController));
			Placeholders.RegisterPrefab("OtherMenuDetailController.TransferCodeDialogPrefab", typeof(TransferCodeDialog));
			Placeholders.RegisterPrefab("ContactController.ContactResPrefab", typeof(ContactResController));
			// The story's character images hold their scale tween first, switched off (Frame.CharacterTweenScale finds it as their tweener).
			Action<Frame> characters = frame =>
			{
				foreach (UISprite image in new[] { frame.LeftImage, frame.RightImage }) image.gameObject.AddComponent<TweenScale>().enabled = false;
			};
			Placeholders.RegisterPrefab("MyPageController.ScenarioPrefab", panel => characters(panel.AddComponent<ScenarioController>().Frame));
			// The stage's panel with its five item buttons, one for each item a round can use.
			Placeholders.RegisterPrefab("MyPageController.StageStartPrefab", panel =>
			{
				StageInfomationPanel stage = panel.AddComponent<StageInfomationPanel>();
				for (var item = BaseUserItemShop.ItemType.Skill; item <= BaseUserItemShop.ItemType.Tidying; item++)
				{
					GameObject button = Placeholders.Make("ItemButton" + (int)item, panel);
					button.AddComponent<ItemButton>().itemType = item;
					stage.itemButtons.Add(button.AddComponent<UIEventTrigger>());
				}
			});
			Placeholders.RegisterPrefab("MyPageController.ScenarioEndPrefab", panel => characters(panel.AddComponent<ScenarioEndController>().Frame));
			// The result shows a flower, switched off until the score reaches it, for each of the three ranks.
			// The tutorial reward shows a label and an icon for each of the two rewards it is given.
			Placeholders.RegisterPrefab("MyPageController.TutorialRewardPrefab", panel =>
			{
				TutorialRewardDialog dialog = panel.AddComponent<TutorialRewardDialog>();
				for (int i = 0; i < 2; i++)
				{
					dialog.ItemLabel.Add(Placeholders.Make("ItemLabel" + i, panel).AddComponent<UILabel>());
					dialog.ItemSprite.Add(Placeholders.Make("ItemSprite" + i, panel).AddComponent<UISprite>());
				}
			});
			Placeholders.RegisterPrefab("Top2D.ResultPrefab", panel =>
			{
				ResultPanel result = panel.AddComponent<ResultPanel>();
				for (int i = 0; i < 3; i++)
				{
					var flower = new GameObject("Flower" + i);
					flower.transform.parent = panel.transform;
					flower.SetActive(false);
					result.Flowers.Add(flower.AddComponent<UISprite>());
				}
			});
			Placeholders.RegisterPrefab("Top2D.ContinuePrefab", typeof(ContinuPanel));

			// The round's pieces, and the board's tiles with the collider a touch hits (layer 9, the
			// layer InputController casts against) in a child, as the round's prefabs hold them.
			Placeholders.RegisterPrefab("Board.HexPrefab", tile =>
			{
				tile.AddComponent<HexBackground>();
				var touch = new GameObject("Touch", typeof(BoxCollider)) { layer = 9 };
				touch.transform.parent = tile.transform;
				touch.GetComponent<BoxCollider>().size = new Vector3(Constants.Board_HexCellWidth * 0.75f, Constants.Board_HexCellHeight, 1f);
			});
			Placeholders.RegisterPrefab("Board.BombLinePrefab", typeof(LinearBomb));
			Placeholders.RegisterPrefab("Board.BombColorPrefab", typeof(BombColor));
			Placeholders.RegisterPrefab("Board.BuddaPrefab", typeof(BombBuddha));
			Placeholders.RegisterPrefab("Board.ApplePrefab", typeof(BombApple));
			Placeholders.RegisterPrefab("Board.HanabiPrefab", typeof(Hanabi));
			Placeholders.RegisterPrefab("Board.CharacterSkillPiecePrefab", typeof(CharacterSkillPiece));
			Placeholders.RegisterPrefab("Board.HanabiTamaPrefab", typeof(HanabiTama));
			Placeholders.RegisterPrefab("NormalPiece", typeof(Hex));
		}

		/// <summary>
		/// The reveal as its scene holds it: the fade, hand, light, big card and result places hidden
		/// until their turn, a hand animation that plays once, eleven places (a row of ten and one),
		/// each with its card, effect and light, and the fade behind a new card showing it when done.
		/// </summary>
		public static void SetUpGachaMovie()
		{
			GachaMovieController movie = UnityEngine.Object.FindObjectOfType<GachaMovieController>();
			if (movie == null) return;
			movie.Hand.GetComponent<UISpriteAnimation>().loop = false;
			TweenAlpha fade = movie.AlphaBG.GetComponent<TweenAlpha>();
			fade.enabled = false;
			EventDelegate.Add(fade.onFinished, movie.AlphaReverseFinish);
			foreach (GameObject place in movie.EffectParticle.Concat(movie.AlphaImage)) UnityEngine.Object.DestroyImmediate(place);
			movie.EffectParticle = new GameObject[11];
			movie.AlphaImage = new GameObject[11];
			for (int i = 0; i < 11; i++)
			{
				Placeholders.Make("Card" + i, movie.CardGrid).AddComponent<UserCard>().gameObject.SetActive(false);
				movie.EffectParticle[i] = Placeholders.Make("EffectParticle" + i, movie.gameObject);
				movie.AlphaImage[i] = Placeholders.Make("AlphaImage" + i, movie.gameObject);
			}
			foreach (GameObject hidden in movie.EffectParticle.Concat(movie.AlphaImage).Concat(new[] { movie.FrontBG, movie.Hand, movie.Alpha, movie.AlphaBG, movie.BigCard.gameObject }))
				hidden.SetActive(false);
		}

		/// <summary>Each page (parent, scroll view, grid, three at a time) nested as the ranking prefab holds it.</summary>
		static void Nest(UILabel[] messages, params GameObject[] pages)
		{
			for (int page = 0; page < pages.Length / 3; page++)
			{
				pages[page * 3 + 1].transform.parent = pages[page * 3].transform;
				pages[page * 3 + 2].transform.parent = pages[page * 3 + 1].transform;
				messages[page].transform.parent = pages[page * 3].transform;
			}
		}

		/// <summary>The board's list of normal pieces to spawn, as the round's scene holds it: one kind,
		/// whose colour each piece picks itself.</summary>
		public static void SetUpRound()
		{
			Board board = UnityEngine.Object.FindObjectOfType<Board>();
			if (board != null && board.GenericPrefabs.Count == 0)
				board.GenericPrefabs.Add(new Board.PrefabDefinition { Prefab = (GameObject)Placeholders.Asset(typeof(GameObject), "NormalPiece"), SpawnRatio = 1f });
			// The five skill gauges of the deck, each beside its count label.
			Top2D top = UnityEngine.Object.FindObjectOfType<Top2D>();
			if (top != null && top.SkillPieceGauges.Count == 0)
				for (int i = 0; i < 5; i++)
				{
					var slot = new GameObject("SkillPiece" + i);
					slot.transform.SetParent(top.transform, false);
					new GameObject("Count").AddComponent<UILabel>().transform.SetParent(slot.transform, false);
					var gauge = new GameObject("Gauge");
					gauge.AddComponent<UISprite>();
					gauge.transform.SetParent(slot.transform, false);
					top.SkillPieceGauges.Add(gauge);
				}
		}
	}
}
