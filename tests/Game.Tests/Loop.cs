using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty engine loop with its own PlayerPrefs file.</summary>
public abstract class LoopTest : IDisposable
{
	protected LoopTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt"));
		PlayerPrefs.Reload();
		EngineLoop.Reset();
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		File.Delete(PlayerPrefs.FilePath);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineLoop.Step();
	}
}
