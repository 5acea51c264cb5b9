/*
 * Begin stores the static best score, rebuilds the level through Program.Begin and runs 60 frames
 * so every script has had Awake and Start; Play feeds commands to Program.Run and returns what
 * they printed, look lines included. Assertions then read GameMaster, GameGUI and Engine.Scene
 * directly. The engine and these singletons are static, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the level that the start builds, with the commands that a player types.
// The direction pad is at 670 120; released 90 pixels above it the arrow lands in the second ring, 150 in the third, 300 misses.
public class GameTests {
	/// <summary>
	/// Presses on the direction pad; the caller appends the release height and a newline.
	/// </summary>
	const string Shot = "down 670 120\nup 670 ";
	const string Miss = Shot + "420\nwait 5\n";
	/// <summary>
	/// A press and release at the screen's corner, used to leave the summary for the next arrow.
	/// </summary>
	const string Click = "down 0 0\nup 0 0\n";
	static GameMaster Master => GameMaster.instance;
	static GameGUI Gui => GameGUI.instance;

	static void Begin (int best = 0) {
		GameMaster.HiScore = best;
		Program.Begin();
		Play("wait 1");
	}

	static string Play (string commands) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Run(new StringReader(commands));
		return output.ToString();
	}

	[Fact]
	public void ARoundScoresWhereTheArrowLandsAndTheHudCountsItUp () {
		Begin();
		Play("down 670 120\nmove 670 210\nup 670 210\nwait 1");
		float d = (Master.Arrow.transform.position - Master.Target.position).magnitude;
		Assert.Equal(Master.Ranges.First(r => d <= r.d).points, Master.round_points);
		Play("wait 8");
		Assert.Equal(5, Master.Score);
		Assert.Equal("5", Gui.PointsText.text);
	}

	[Fact]
	public void TheLevelStartsWithTheHudTheReadyIconAndAWind () {
		Begin();
		string look = Play("look");
		Assert.Contains("PointsText \"0\"", look);
		Assert.Contains("ArrowsText \"5\"", look);
		Assert.True(Gui.ReadyIcon.renderer.enabled);
		Assert.NotEqual(0, WindIndicator.instance.UnitWindSpeed());
	}

	[Fact]
	public void DrawingShowsThePadAndACountdownThatShootsWhenItEnds () {
		Begin();
		string look = Play("down 670 120\nwait 1\nlook");
		Assert.False(Gui.ReadyIcon.renderer.enabled);
		Assert.Contains("DirPad", look);
		Assert.Contains("NaciagnieTimerText \"4\"", look);
		Assert.Equal(2, Gui.NaciagnieTimer.audio.Plays);
		look = Play("wait 4.5\nlook");
		Assert.Contains("ArrowsText \"4\"", look);
		Assert.Equal(5, Gui.NaciagnieTimer.audio.Plays);
		Assert.DoesNotContain("NaciagnieTimer", look);
		Assert.DoesNotContain("DirPad", look);
	}

	[Fact]
	public void TheSummaryShowsTheRoundAndTheNextArrowStartsAnother () {
		Begin(5);
		// A third-ring hit changes no arrows, so the SummaryArrows line stays hidden.
		string look = Play(Shot + "270\nwait 5\nlook");
		Assert.Contains("SummaryPointsText \"+2\"", look);
		Assert.DoesNotContain("SummaryArrows", look);
		Assert.Contains("NextArrowButton", look);
		look = Play(Click + "look");
		// The arrow's start (0, -2) through the main camera is 400 60.
		Assert.Contains("Arrow 400 60", look);
		Assert.DoesNotContain("Summary", look);
		// Released on the pad itself: 10 points and an arrow, and 2 + 10 passes the best of 5.
		Play(Shot + "120\nwait 4");
		Assert.Contains(Engine.Scene, g => g.name == "SummaryBest");
		look = Play("wait 3.5\nlook");
		Assert.DoesNotContain("SummaryBest", look);
		Assert.Contains("SummaryPointsText \"+10\"", look);
		Assert.Contains("SummaryArrowsText \"+1\"", look);
		Assert.Contains("SummaryArrowsText \"-1\"", Play(Click + Shot + "420\nwait 4\nlook"));
	}

	[Fact]
	public void WhenTheArrowsRunOutTheLeaderboardOffersANewGame () {
		Begin(25);
		// Each miss costs the shot and the ring's arrow, so two misses leave 1 of 5.
		Assert.Contains("LastArrowPopup", Play(Miss + Click + Miss + Click + "look"));
		string look = Play(Shot + "420\nwait 6\nlook");
		Assert.DoesNotContain("LastArrowPopup", look);
		Assert.DoesNotContain("Summary", look);
		Assert.Contains("Points -", look);
		Assert.Contains("FinalPlaces2 \"2. Tell 30\"", look);
		Assert.Contains("FinalPlaces3 \"3. You 25\"", look);
		Assert.Contains("FinalPlaces4 \"4. Diana 20\"", look);
		GameMaster old = Master;
		// Not on the Again button, so the level stays.
		Play("down 100 500\nup 100 500\nwait 1");
		Assert.Same(old, Master);
		// The Again button's centre: the panel is at the GUI origin, so y is (-.4 / 2 + .5) * 600
		// = 180.
		Assert.Contains("Game", Play("down 400 180\nup 400 180\nwait 1"));
		Assert.NotSame(old, Master);
		Assert.Equal(5, Master.Arrows);
		Assert.Equal(25, GameMaster.HiScore);
	}

	[Fact]
	public void EscapeFadesOutAndAsksForTheMainMenu () {
		Begin();
		Play("esc\nwait 1");
		// esc then 60 frames: the fade has reached full alpha.
		Assert.Equal(1, Gui.Fader.renderer.material.color.a);
		Assert.Contains("MainMenu", Play("wait 1"));
		Assert.True(Program.Quit);
	}

	[Fact]
	public void CheckScoreTakesTheFirstRingThatHoldsTheHitAndRaisesTheBestOnlyAboveIt () {
		Begin(10);
		int raised = 0;
		EventMaster.VoidDelegate count = () => raised++;
		EventMaster.onNewHighScore += count;
		Vector3 centre = Master.Target.position;
		// .5 away is on the inner ring's edge and counts; 10 ties the best of 10, so no event.
		Master.CheckScore(centre + new Vector3(.5f, 0));
		Assert.Equal(10, Master.round_points);
		Assert.Equal(1, Master.round_arrows);
		Master.CheckScore(centre + new Vector3(0, 1e5f));
		Assert.Equal(0, Master.round_points);
		Assert.Equal(0, Master.round_arrows);
		Assert.Equal(0, raised);
		Master.CheckScore(centre + new Vector3(0, .9f));
		Assert.Equal(5, Master.round_points);
		Assert.Equal(15, GameMaster.HiScore);
		Assert.Equal(1, raised);
		// 5 + 1 + 0 + 1 arrows.
		Assert.Equal(7, Master.Arrows);
		EventMaster.onNewHighScore -= count;
	}
}
