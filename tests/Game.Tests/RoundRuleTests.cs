/*
 * Drives single rounds through RoundTest's helpers: each test builds a board from seven column
 * strings, drags chains by "column-line" cell names, advances time with Wait, and then checks
 * pieces, score, fever state and play counts. The letter at index l of the c-th string is the
 * piece that At(c, l) reads back, as the apple at At(3, 3) from "tttatt" shows.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundRuleTests : RoundTest
{
	const string Naru = "nnnnnn", Yaya = "yyyyyy", Hana = "hhhhhh", Tami = "tttttt", Machi = "mmmmmm";

	[Fact]
	public void ADragKeepsToOneColourAndOnlyAChainOfThreeOrMoreClears()
	{
		StartRound(Naru, Yaya, Hana, Tami, Machi, Naru, Yaya);
		Hex first = At(0, 0);

		// This drag turns from column 0 into column 1, a second colour, so it never keeps three of
		// one colour: the piece at 0-0 stays and the score stays 0.
		Drag("0-0", "0-1", "1-1", "1-2");
		Wait(2);
		Assert.Same(first, At(0, 0));
		Assert.Equal(0, Score.currentScore);

		Drag("0-0", "0-1", "0-2");
		Wait(2);
		Assert.NotSame(first, At(0, 0));
		Assert.Equal(100, Score.currentScore);
	}

	[Fact]
	public void AChainScoresByItsLengthAndAComboWithinFiveSecondsRaisesTheNext()
	{
		StartRound(Naru, Yaya, Hana, Tami, Machi, Naru, Yaya);

		// A lone six-chain scores 428. A second one within five seconds scores 450 because the
		// combo raises it. The six-second wait then lets the combo drop to 0, so the four-chain
		// scores a plain 207.
		Drag("0-0", "0-1", "0-2", "0-3", "0-4", "0-5");
		Wait(2);
		Assert.Equal(428, Score.currentScore);
		Drag("1-0", "1-1", "1-2", "1-3", "1-4", "1-5");
		Wait(6);
		Assert.Equal(428 + 450, Score.currentScore);
		Assert.Equal(0, Score.CurrentCombo);
		Drag("2-0", "2-1", "2-2", "2-3");
		Wait(2);
		Assert.Equal(428 + 450 + 207, Score.currentScore);
	}

	[Fact]
	public void AFullGaugeStartsTheFeverWhoseChainsMakeFireworksThatGoOffWhenItEnds()
	{
		StartRound(Naru, Yaya, Hana, "lttttt", Machi, Naru, Yaya);
		FeverController fever = SimpleSingleton<FeverController>.GetInstance;
		// Half a point short, so the three-chain that follows is what fills the gauge.
		fever.AddFeverPoint(fever.PointForFever - 0.5f);
		Drag("0-0", "0-1", "0-2");
		Wait(2);
		Assert.True(fever.IsInFever);
		Drag("1-0", "1-1", "1-2", "1-3");
		Wait(2);
		Assert.IsType<Hanabi>(At(1, 0));

		// At its end one firework goes off, and then every one left on the board.
		Wait(12);
		Assert.False(fever.IsInFever);
		Assert.InRange(PlayInformation.hanabi_explosion, 1, 2);
		Assert.DoesNotContain(Board.HexBoard.SelectMany(c => c), piece => piece != null && piece.GetComponent<Hex>() is Hanabi);
	}

	[Theory]
	[InlineData('l', 5)]
	[InlineData('s', 6)]
	[InlineData('d', 17)]
	public void AFireworkGoingOffAtTheFeversEndClearsItsPattern(char firework, int cleared)
	{
		// Column 3 is odd, so the patterns take their odd-column offsets around line 2: the rest of
		// the column, the six split points, the seventeen ring cells on the board. Only normal
		// pieces count as cleared, so the firework itself does not.
		StartRound(Naru, Yaya, Hana, "tt" + firework + "ttt", Machi, Naru, Yaya);
		FeverController fever = SimpleSingleton<FeverController>.GetInstance;

		// A full gauge starts the fever with no chain at all, and fourteen seconds lets it end so
		// the firework at 3-2 goes off.
		fever.AddFeverPoint(fever.PointForFever);
		Wait(14);
		Assert.Equal(cleared, PlayInformation.total_piece);
	}

	[Fact]
	public void AnAppleCracksOnTheFirstChainBesideItAndGoesOnTheSecond()
	{
		StartRound(Naru, Yaya, Hana, "tttatt", Machi, Naru, Yaya);
		BombApple apple = (BombApple)At(3, 3);

		Drag("2-0", "2-1", "2-2", "2-3", "2-4", "2-5");
		Wait(2);
		Assert.Equal(1, apple.SwitchCount);
		Assert.Equal("ojama_a_02", apple.Sprite.spriteName);
		Drag("4-0", "4-1", "4-2", "4-3", "4-4", "4-5");
		Wait(2);
		Assert.False(apple);
	}

	[Fact]
	public void ABuddhaClearsItselfOnceItStandsInTheTopLine()
	{
		StartRound(Naru, Yaya, Hana, "bttttt", "mbmmmm", Naru, Yaya);
		Hex high = At(4, 1);

		Wait(1);
		Assert.IsNotType<BombBuddha>(At(3, 0));
		Assert.Same(high, At(4, 1));
	}

	[Fact]
	public void TheLastFiveSecondsTurnTheTimerRedAndTimeUpStopsTheDrags()
	{
		StartRound(Naru, Yaya, Hana, Tami, Machi, Naru, Yaya);
		Hex first = At(0, 0);

		Wait(59);
		// The last five seconds turn the timer red.
		Assert.Equal(new Color(1f, 68 / 255f, 127 / 255f, 1f), UnityEngine.Object.FindObjectOfType<TimerUI>().timeLeftLabel.color);
		// 1.2 seconds more runs past the sixty, so the drag after it must leave the piece at 0-0
		// in place.
		Wait(1.2f);
		Assert.True(Phases.IsTimeOver());
		Drag("0-0", "0-1", "0-2");
		Wait(0.2f);
		Assert.Same(first, At(0, 0));
	}
}
