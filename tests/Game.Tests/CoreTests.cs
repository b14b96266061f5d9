/*
 * Unit tests of the StateMachine's request-then-Update cycle and of the singleton base classes.
 * Each state's enter, update and exit callbacks append to one list, so the test can check their
 * order. The singleton tests derive from LoopTest, so each one starts on a reset engine loop with
 * a PlayerPrefs file of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StateMachineTests
{
	[Fact]
	public void OnlyTheLastRequestBeforeUpdateIsEnteredAndTheOldStateRunsItsUpdateFirst()
	{
		var calls = new List<string>();
		var machine = new StateMachine();
		foreach (int id in new[] { 1, 2, 3 })
		{
			// A per-iteration copy, so that each closure records its own id.
			int s = id;
			machine.AddState(s, () => calls.Add("enter" + s), () => calls.Add("update" + s), () => calls.Add("exit" + s));
		}
		// SetState only makes a request, and Update applies it.
		machine.SetState(1);
		machine.Update();
		machine.SetState(2);
		machine.SetState(3);
		machine.Update();
		machine.Update();

		// Five calls over three Updates, and state 2 never appears, because the request for 3
		// replaced it before any Update applied it.
		Assert.Equal(new[] { "enter1", "update1", "exit1", "enter3", "update3" }, calls);
		Assert.Equal(3, machine.GetState());
		// The last state is the one that was left, 1, not the request that was skipped.
		Assert.Equal(1, machine.GetLastState());
	}

	[Fact]
	public void TheCurrentStateIsEnteredAgainOnlyWhenForced()
	{
		int enters = 0;
		var machine = new StateMachine();
		machine.AddState(1, () => enters++, () => { }, () => { });
		machine.SetState(1);
		machine.Update();
		// Asking for the state that is already current does nothing; only the forced call enters
		// it again, which makes two enters in all.
		machine.SetState(1);
		machine.Update();
		machine.SetState(1, true);
		machine.Update();

		Assert.Equal(2, enters);
	}
}

public class SingletonTests : LoopTest
{
	/// <summary>
	/// An empty component whose only use is to give SimpleSingleton a type to look up.
	/// </summary>
	public class Probe : SimpleSingleton<Probe> { }

	[Fact]
	public void SimpleSingletonFindsTheSceneObjectAndForgetsItOnceDestroyed()
	{
		// No object with the component exists yet, so the lookup finds none.
		Assert.Null(SimpleSingleton<Probe>.GetInstance);
		var go = new GameObject("probe", typeof(Probe));
		Assert.Same(go.GetComponent<Probe>(), SimpleSingleton<Probe>.GetInstance);

		// Destroy takes effect only after a frame, so one step is run. The check then uses ==
		// null, which is how a destroyed engine object reports itself.
		Object.Destroy(go);
		Frames(1);
		Assert.True(SimpleSingleton<Probe>.GetInstance == null);
	}

	[Fact]
	public void TheConstantsOfTheSceneAreSetWhenTheyWake()
	{
		// Loading the registered scene creates and wakes its OnlineConstants component.
		EngineLoop.RegisterScene("Constants", new[] { typeof(OnlineConstants) });
		EngineLoop.LoadScene("Constants");

		// The base constants singleton resolves to the derived online instance, and its static
		// server URL has been set during that wake.
		Assert.IsType<OnlineConstants>(LannoVelMonoSingleton<LannoVelConstants>.instance);
		Assert.Equal("http://nativesp.gamesite.example/", LannoVelConstants.GameServerUrl);
	}

	[Fact]
	public void AMadeInstanceLastsOnlyUntilTheNextSceneUnlessItIsKept()
	{
		EngineLoop.RegisterScene("Empty");
		// When no instance exists, reading the singleton creates a temporary object with this
		// name.
		NxWWW made = NxMonoSingleton<NxWWW>.instance;
		Assert.Equal("Temp Instance of NxWWW", made.name);

		// Loading any other scene destroys the temporary object, and the next read creates a
		// different one.
		EngineLoop.LoadScene("Empty");
		Assert.True(made == null);
		Assert.NotSame(made, NxMonoSingleton<NxWWW>.instance);
	}
}
