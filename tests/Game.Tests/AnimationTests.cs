/*
 * Runs the level-up, time-up and tween animations through EngineLoop for set spans of simulated
 * seconds, then reads positions, alpha and finish counts, so each expected number is tied to the
 * animations' timings.
 */
using UnityEngine;
using Xunit;

public class AnimationTests : LoopTest
{
	[Fact]
	public void LevelUpBouncesUpHoldsFadesAndParksTheLabelBelow()
	{
		var go = new GameObject("LevelUp", typeof(UILabel), typeof(LevelUpAnim));
		go.GetComponent<LevelUpAnim>().Play();

		EngineLoop.Run(0.75f);
		Assert.Equal(140f, go.transform.localPosition.y, 3);
		Assert.Equal(1f, go.GetComponent<UILabel>().alpha, 3);

		EngineLoop.Run(1.3f);
		Assert.Equal(0f, go.GetComponent<UILabel>().alpha, 3);
		Assert.Equal(-350f, go.transform.localPosition.y, 3);
	}

	[Fact]
	public void TimeUpKeepsItsLabelHiddenUntilPlayedThenBouncesItToTheMiddle()
	{
		EngineLoop.RegisterScene("TimeUp", new[] { typeof(TimeUpAnim) });
		EngineLoop.LoadScene("TimeUp");
		var anim = Object.FindObjectOfType<TimeUpAnim>();
		Assert.Equal(-800f, anim.timeUpLabel.transform.localPosition.y);

		anim.Play();
		EngineLoop.Run(0.4f);
		// 0.4 s in, the bounce has moved the label but not yet settled it at 0.
		Assert.NotEqual(0f, anim.timeUpLabel.transform.localPosition.y);
		EngineLoop.Run(0.4f);
		Assert.Equal(0f, anim.timeUpLabel.transform.localPosition.y, 3);
	}

	[Fact]
	public void ReenablingReplaysTheTweenForwardFromItsStart()
	{
		var go = new GameObject("Panel", typeof(TweenPosition));
		var tween = go.GetComponent<TweenPosition>();
		tween.to = new Vector3(10f, 0f, 0f);
		int finished = 0;
		EventDelegate.Add(tween.onFinished, () => finished++);
		go.AddComponent<ReTweener>();
		EngineLoop.Run(1.2f);
		Assert.Equal(1, finished);
		tween.PlayReverse();
		EngineLoop.Run(1.2f);
		Assert.Equal(0f, go.transform.localPosition.x, 3);

		go.SetActive(false);
		// Re-enabling starts the forward tween over from x 0, and its finish makes the third
		// onFinished call after the forward and reverse runs.
		go.SetActive(true);
		Assert.InRange(go.transform.localPosition.x, 0f, 0.5f);
		EngineLoop.Run(1.2f);
		Assert.Equal(10f, go.transform.localPosition.x, 3);
		Assert.Equal(3, finished);
	}
}
