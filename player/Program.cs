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

		static void PrintScene(string name) { Debug.Log("[scene] " + name); }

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
				Root(typeof(GoogleAnalytics)),
				Root(typeof(OnlineConstants)),
				Root(typeof(OnlineInitialize), typeof(LannoVel)),
				camera);
			EngineLoop.RegisterScene("AssetDownLoading", Root(Own("ManagedAssetBundle")), camera);
			EngineLoop.RegisterScene("MyPage", Root(typeof(MyPageController)), Root(typeof(Header)), Root(typeof(TextPromptController)), camera);
			EngineLoop.RegisterScene("GameLoading", Root(typeof(GameLoading)), camera);
			EngineLoop.RegisterScene("Main", Root(typeof(PhaseManager)), camera);
			EngineLoop.RegisterScene("GachaMovie", Root(typeof(GachaMovieController)), camera);
			EngineLoop.RegisterScene("Maintenance", Root(typeof(Maintenance)), camera);

			// The prefabs whose root script the code does not ask for by GetComponent: it runs itself.
			Placeholders.RegisterPrefab("MyPageController.StageSelectPrefab", typeof(StageSelectController), typeof(StageDataInitializer));
			Placeholders.RegisterPrefab("MyPageController.CharaPrefab", typeof(MypageCharaController));
			Placeholders.RegisterPrefab("MyPageController.GachaPrefab", typeof(GachaController));
			Placeholders.RegisterPrefab("MyPageController.ShopPrefab", typeof(MypageShopController));
			Placeholders.RegisterPrefab("MyPageController.OptionMenuPrefab", typeof(OtherMenu2Controller));
			Placeholders.RegisterPrefab("MyPageController.MailDialogPrefab", typeof(MailController));
			Placeholders.RegisterPrefab("MyPageController.InformationPrefab", typeof(InformationController));
			Placeholders.RegisterPrefab("MyPageController.NewsDetailsPrefab", typeof(NewsDetails));
			Placeholders.RegisterPrefab("MyPageController.LoginBonusPrefab", typeof(LoginBonusInitialize));
			Placeholders.RegisterPrefab("MyPageController.RankingPrefab", typeof(RankingPanel));
			Placeholders.RegisterPrefab("MyPageController.ScenarioPrefab", typeof(ScenarioController));
			Placeholders.RegisterPrefab("MyPageController.StageStartPrefab", typeof(StageInfomationPanel));
			Placeholders.RegisterPrefab("MyPageController.ScenarioEndPrefab", typeof(ScenarioEndController));
		}
	}
}
