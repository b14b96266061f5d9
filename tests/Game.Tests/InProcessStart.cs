using System;
using System.IO;
using UnityEngine;

/// <summary>The start run inside the test process, for rules that need the test to step in (such as a lost network).</summary>
public abstract class InProcessStart : LoopTest
{
	protected readonly StringWriter Output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly Player.Commands commands;

	protected InProcessStart()
	{
		Environment.SetEnvironmentVariable("GAMESERVER_STATE_FILE", PlayerPrefs.FilePath + ".server.json");
		Console.SetOut(Output);
		// A new start of the application: no user is loaded yet.
		TELDAZAUser.User = null;
		Player.Boot.Start();
		commands = new Player.Commands(Output);
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines) commands.Run(line);
	}

	public override void Dispose()
	{
		Player.Boot.Stop();
		Console.SetOut(console);
		File.Delete(PlayerPrefs.FilePath + ".server.json");
		base.Dispose();
	}
}
