using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The round's scene loaded on its own, as GameLoading loads it with no quest chosen, on a map the
/// test draws: one string a column, from line 0 up, a letter a cell (n naru, y yaya, h hana,
/// t tami, m machi, a apple, b buddha; fireworks: l clears its column, s splits, d a ring).
/// </summary>
public abstract class RoundTest : LoopTest
{
	readonly string resources = Path.Combine(Path.GetTempPath(), "game-round-" + Guid.NewGuid().ToString("N"));
	readonly Player.Commands commands = new Player.Commands(new StringWriter());

	static readonly Dictionary<char, int[]> colours = new Dictionary<char, int[]>
	{
		{ 'n', new[] { 247, 123, 200 } }, { 'y', new[] { 217, 90, 122 } }, { 'h', new[] { 129, 209, 255 } },
		{ 't', new[] { 68, 104, 216 } }, { 'm', new[] { 255, 184, 76 } }, { 'a', new[] { 255, 0, 0 } },
		{ 'b', new[] { 0, 0, 0 } }, { 'l', new[] { 255, 255, 0 } }, { 's', new[] { 0, 255, 255 } }, { 'd', new[] { 0, 191, 191 } },
	};

	protected static Board Board { get { return SimpleSingleton<Board>.GetInstance; } }
	protected static ScoreManager Score { get { return SimpleSingleton<ScoreManager>.GetInstance; } }
	protected static PhaseManager Phases { get { return SimpleSingleton<PhaseManager>.GetInstance; } }

	protected void StartRound(params string[] columns)
	{
		Draw("Maps_Normal/map_0002.png", columns);
		Draw("Maps_ice/ice_0009.png", columns.Select(c => new string('w', c.Length)).ToArray());
		Environment.SetEnvironmentVariable("RESOURCES_PATH", resources);
		// A new start of the app: the loader keeps no map from an earlier round.
		((System.Collections.IDictionary)typeof(AssetLoader).GetField("cached", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		TELDAZAUser.SelectQuest = null;
		TELDAZAUser.GameDeck = null;
		Player.Scenes.Register();
		EngineLoop.LoadScene("Main");
		Player.Scenes.SetUpRound();
		// The first round shows how to play; the player closes it.
		for (int i = 0; i < 600 && Phases.stateMachine.GetState() != (int)PhaseManager.Phases.PlayerTurn; i++)
		{
			EngineLoop.Step();
			if (TutorialDetail.IsOpen) commands.Run("call TutorialDetail.CloseButtonClicked");
		}
	}

	void Draw(string name, string[] columns)
	{
		string file = Path.Combine(resources, name);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		using (var map = new Bitmap(columns.Length, columns[0].Length))
		{
			for (int column = 0; column < columns.Length; column++)
				for (int line = 0; line < columns[column].Length; line++)
				{
					int[] rgb = colours.ContainsKey(columns[column][line]) ? colours[columns[column][line]] : new[] { 255, 255, 255 };
					map.SetPixel(column, map.Height - 1 - line, System.Drawing.Color.FromArgb(rgb[0], rgb[1], rgb[2]));
				}
			map.Save(file, System.Drawing.Imaging.ImageFormat.Png);
		}
	}

	/// <summary>A drag over the tiles ("column-line"), as the start's drag command makes it.</summary>
	protected void Drag(params string[] cells)
	{
		commands.Run("drag " + string.Join(" ", cells.Select(c => "HexPrefab(Clone)" + c)));
	}

	protected static void Wait(float seconds) { EngineLoop.Run(seconds); }

	protected static Hex At(int column, int line)
	{
		GameObject piece = Board.HexBoard[column][line];
		return piece != null ? piece.GetComponent<Hex>() : null;
	}

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("RESOURCES_PATH", null);
		base.Dispose();
		Directory.Delete(resources, true);
	}
}
