/*
 * Drives the whole game in xUnit. Each test's constructor captures console output, where Android
 * calls, sounds and animations show up as lines, and then boots the game. Screen runs commands in
 * order and returns the engine's text listing of what is drawn, and the helpers below read that
 * listing with regular expressions. Some tests skip input and call scene changes or components
 * directly, then step one frame with Engine.Frame so the new scene appears in the listing. Timings
 * add up across a test's waits, so changing one wait shifts every check after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game through the start program and plays it with taps, swipes, keys and
/// waits, then reads the screen, the Android side's calls and PlayerPrefs.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Taps and swipes are in screen pixels, and a swipe is start x, y then end x, y. Play taps
	/// 360,545, inside the play button's listed rect 210,480,300,130. Right drags from x 200 to 500
	/// along y 640, and Left drags the other way.
	/// </summary>
	const string Play = "tap 360 545", Right = "swipe 200 640 500 640", Left = "swipe 500 640 200 640";
	/// <summary>
	/// Tests search this text for lines such as kAdvManager calls, "sound ..." and "animation ...
	/// plays ...".
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests() {
		Console.SetOut(output);
		// Error output is thrown away, so only standard output reaches the captured text.
		Console.SetError(TextWriter.Null);
		Player.Boot();
	}

	/// <summary>
	/// Fails the test at the first command that Player.Run rejects, and reads the listing only
	/// after every command has run.
	/// </summary>
	static string Screen(params string[] commands) {
		foreach (string command in commands) {
			Assert.True(Player.Run(command));
		}
		return Engine.Listing();
	}

	/// <summary>
	/// Reads the first label of digits followed directly by m, so label "42m" gives 42. The result
	/// screen's "120 m" has a space and does not match. With no match the group is empty and
	/// int.Parse throws.
	/// </summary>
	static int Distance(string screen) {
		return int.Parse(Regex.Match(screen, "label \"(\\d+)m\"").Groups[1].Value);
	}

	/// <summary>
	/// With no right guide on screen the group is empty and float.Parse throws, so callers must
	/// expect the guide to be shown.
	/// </summary>
	static float Alpha(string screen) {
		return float.Parse(Regex.Match(screen, "guitexture Texture/right_guide alpha ([0-9.]+)").Groups[1].Value);
	}

	/// <summary>
	/// Escapes the part so its dots and other symbols match literally, then counts occurrences that
	/// don't overlap.
	/// </summary>
	static int Count(string text, string part) {
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	[Fact]
	public void BootShowsTheTopScreenWithItsViewAndBanner() {
		// StartsWith makes the order of these three images part of the check.
		Assert.StartsWith("image Basecode/Images/top_bg -24,0,768,1280\nimage Basecode/Images/btn_sound_off 560,64,120,120\n"
			+ "image Basecode/Images/btn_play 210,480,300,130", Engine.Listing());
		Assert.Contains("kAdvManager_SendViewWithIndex(currentActivity, 0)\n", output.ToString());
		Assert.Contains("kAdvManager_ShowAdvTop(currentActivity)\n", output.ToString());
	}

	[Fact]
	public void SoundSwitchTurnsTheMusicOn() {
		// The tap at 620,124 lies inside the sound switch at 560,64,120,120. The music line is
		// only checked after Play and half a second.
		Assert.Contains("image Basecode/Images/btn_sound_on 560,64,120,120", Screen("tap 620 124"));
		Assert.True(kSceneManager.GetSound());
		Screen(Play, "wait 0.5");
		Assert.Contains("sound Sound/bg_music\n", output.ToString());
	}

	[Fact]
	public void HowToOpensFromTheTopAndATapReturns() {
		Assert.StartsWith("image Basecode/Images/ManualScene", Screen("tap 360 735"));
		Assert.Contains("kAdvManager_SendViewWithIndex(currentActivity, 1)\n", output.ToString());
		Assert.Contains("image Basecode/Images/btn_play", Screen("tap 100 100"));
	}

	[Fact]
	public void TopLinksReachTheAndroidSide() {
		// Two rows of three taps, at x 130, 360 and 590 and at y 940 and 1120. Each call only has
		// to appear somewhere in the output.
		Screen("tap 130 940", "tap 360 940", "tap 590 940", "tap 130 1120", "tap 360 1120", "tap 590 1120");
		string calls = output.ToString();
		Assert.Contains("kAdvManager_ShowReview(currentActivity)\n", calls);
		Assert.Contains("kAdvManager_ShowTwitter(currentActivity, Title #hashtag http", calls);
		Assert.Contains("kAdvManager_ShowLeaderboard(currentActivity)\n", calls);
		Assert.Contains("kAdvManager_ShowMiberixGame(currentActivity)\n", calls);
		Assert.Contains("kAdvManager_ShowGamefeat(currentActivity)\n", calls);
		Assert.Contains("kAdvManager_ShowMrdAstaWall(currentActivity)\n", calls);
	}

	[Fact]
	public void PlayStartsAfterTheHowToAndTheCountdown() {
		// Times from Play: the how-to at 0.5 s, countdown 3 at 3.5 s, countdown 1 at 5.8 s, and by
		// 7.3 s a distance label that still grows at 8.3 s.
		Assert.StartsWith("image Basecode/Images/ManualScene", Screen(Play, "wait 0.5"));
		Assert.Contains("guitexture Texture/countdown_3", Screen("wait 3"));
		Assert.Contains("guitexture Texture/countdown_1", Screen("wait 2.3"));
		int distance = Distance(Screen("wait 1.5"));
		Assert.True(Distance(Screen("wait 1")) > distance);
	}

	[Fact]
	public void TurningTheRightWayKeepsTheRunAndAMissCrashes() {
		// The guide blinks before the first turns.
		string guide = Screen(Play, "wait 7.5");
		Assert.Contains("guitexture Texture/right_guide", guide);
		// Two readings 0.6 s apart must differ by more than 0.1 in alpha, so a guide that does not
		// blink fails.
		Assert.True(Math.Abs(Alpha(guide) - Alpha(Screen("wait 0.6"))) > 0.1);
		// Right at 7.5 s and Left at 10.5 s answer the first two turns. At 14 s the run must still
		// be going and be past 40 m.
		string running = Screen(Right, "wait 3", Left, "wait 3.5");
		Assert.DoesNotContain("result_bg", running);
		Assert.True(Distance(running) > 40);
		// With no third swipe the run ends within 5 s. The result shows the saved best score with
		// a space before m.
		string result = Screen("wait 5");
		Assert.StartsWith("image Basecode/Images/result_bg", result);
		Assert.True(kCommon.getBestScore() > 50);
		Assert.Contains("label \"" + kCommon.getBestScore() + " m\"", result);
	}

	[Fact]
	public void JumpWaitsForTheLanding() {
		// The second space comes during the first jump and must not start another one, so
		// sled_jump is logged once.
		Screen(Play, "wait 7", "key space", "key space");
		Assert.Equal(1, Count(output.ToString(), "animation 1_Sled_Slide plays sled_jump"));
		// After 0.6 s more the sled has landed, so this press jumps again.
		Screen("wait 0.6", "key space");
		Assert.Equal(2, Count(output.ToString(), "animation 1_Sled_Slide plays sled_jump"));
		// A tap on the jump button jumps and leaves the turn chosen before it.
		Assert.DoesNotContain("result_bg", Screen("wait 0.6", Right, "tap 360 1070", "wait 3"));
		Assert.Equal(3, Count(output.ToString(), "animation 1_Sled_Slide plays sled_jump"));
	}

	[Fact]
	public void GemsOnTheWayAreKeptAndShown() {
		string screen = Screen(Play, "wait 7", Right, "wait 2.5");
		Assert.True(kCommon.getGem() > 0);
		// The gem count label sits at 110,50,110,80 and must match the saved count.
		Assert.Contains("label \"" + kCommon.getGem() + "\" 110,50,110,80", screen);
	}

	[Fact]
	public void PastTheFirstPlaformTheRunGoesOnAlongANewOne() {
		Screen(Play, "wait 7");
		// Keeps the first plaform and the rider's holder so they can be checked after the plaform
		// is replaced.
		UnityEngine.Object first = UnityEngine.Object.FindObjectOfType(typeof(PlaformController));
		Transform rider = ((Controller)UnityEngine.Object.FindObjectOfType(typeof(Controller))).PlayerHolder;
		Screen(Right, "wait 3", Left, "wait 3.5", Right, "wait 3.5", Left);
		// The rider goes on from the old plaform's end, never back to its start at the origin.
		for (int i = 0; i < 180; i++) {
			Engine.Frame();
			Assert.NotEqual(Vector3.zero, rider.position);
		}
		string screen = Screen(Right, "wait 5");
		UnityEngine.Object[] plaforms = UnityEngine.Object.FindObjectsOfType(typeof(PlaformController));
		// Uses == so a destroyed plaform counts as null; Assert.Null would still see the object
		// itself.
		Assert.True(first == null);
		Assert.Single(plaforms);
		Assert.True(Distance(screen) > 120);
		// No guide after the first three turns, and no game-over label.
		Assert.DoesNotContain("guitexture", screen);
	}

	[Fact]
	public void PauseStopsTimeAndResumeCountsDown() {
		// Pause is tapped at 8 s. Time.timeScale drops to 0, so another second of waiting leaves
		// the distance unchanged.
		string paused = Screen(Play, "wait 8", "tap 645 95");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("image Basecode/Images/btn_resume 210,390,300,130", paused);
		Assert.Equal(Distance(paused), Distance(Screen("wait 1")));
		// 360,455 lies inside btn_resume at 210,390,300,130. Resuming shows a countdown instead of
		// going on at once.
		string resumed = Screen("tap 360 455");
		Assert.Contains("guitexture Texture/countdown_3", resumed);
		Assert.DoesNotContain("btn_resume", resumed);
		Assert.True(Distance(Screen("wait 4")) > Distance(paused));
		// Pausing again and tapping 360,825 goes back to the top screen, with timeScale back at 1.
		Assert.Contains("image Basecode/Images/btn_play", Screen("tap 645 95", "tap 360 825"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ContinuePaysGemsToResumeAndSkipShowsTheResult() {
		// 30 gems cover the first price of 10. With no swipe the run has ended by 11 s, so the
		// offer is on screen.
		PlayerPrefs.SetInt("kGem", 30);
		string offer = Screen(Play, "wait 11");
		int gems = kCommon.getGem();
		Assert.Contains("label \" X " + gems + "\"", offer);
		Assert.Contains("label \" X 10\"", offer);
		Screen("tap 180 915");
		Assert.Equal(gems - 10, kCommon.getGem());
		// The resume counts down first, so after 4 s the distance is positive and it still rises a
		// second later.
		int distance = Distance(Screen("wait 4"));
		Assert.True(distance > 0);
		Assert.True(Distance(Screen("wait 1")) > distance);
		// With no swipe the resumed run ends again, and the next offer asks 20.
		Assert.Contains("label \" X 20\"", Screen("wait 4"));
		Assert.StartsWith("image Basecode/Images/result_bg", Screen("tap 540 915"));
	}

	[Fact]
	public void ResultRanksTheDistanceRestartsAndShares() {
		// Each pair of neighbours straddles a rank boundary: 499 gives rank 1, 500 rank 2, and so
		// on up to 3000 for rank 5.
		int[] scores = { 499, 500, 999, 1000, 1999, 2000, 2999, 3000 }, ranks = { 1, 2, 2, 3, 3, 4, 4, 5 };
		for (int i = 0; i < scores.Length; i++) {
			kSceneManager.ChangeResultScene(scores[i]);
			// One frame lets the new scene draw before the listing is read.
			Engine.Frame();
			Assert.Contains("image Basecode/Images/rank_" + ranks[i] + " 260,400,200,200", Engine.Listing());
		}
		Screen("tap 130 900");
		// The share text carries the last score shown, 3000.
		Assert.Contains("kAdvManager_ShowTwitter(currentActivity, Title I rode 3000 m downhill #hashtag", output.ToString());
		Assert.StartsWith("image Basecode/Images/ManualScene", Screen("tap 190 725", "wait 0.5"));
	}

	[Fact]
	public void BackKeyLeavesTheResultAndAsksToExitFromTheTop() {
		// The first escape goes from the result to the top screen without the exit prompt. Only a
		// second escape, at the top, asks to exit.
		kSceneManager.ChangeResultScene(10);
		Assert.Contains("image Basecode/Images/btn_play", Screen("key escape"));
		Assert.DoesNotContain("ShowExitPostUp", output.ToString());
		Screen("key escape");
		Assert.Contains("kAdvManager_ShowExitPostUp(currentActivity)\n", output.ToString());
	}

	[Fact]
	public void FramesSizesAndPositionsParse() {
		// Each number is scaled, then offset: 10*2+5 = 25 and 20*2+6 = 46, while each * gives 720
		// or 1280 unscaled. A second example gives 10*2+10 = 30 and 50*2 = 100. Three numbers give
		// an empty Rect.
		Assert.Equal(new Rect(25, 46, 720, 1280), kCommon.convertFrame("10,20,*,*", 2, new Vector2(5, 6)));
		Assert.Equal(new Rect(30, 40, 100, 60), kCommon.convertFrame("10,20,50,30", 2, new Vector2(10, 0)));
		Assert.Equal(new Rect(), kCommon.convertFrame("10,20,50"));
		kSize size = kCommon.convertSize("*,5", 2);
		// One * makes the size 720 by 1280, even with 5 given for the height. "4,8" at scale 2
		// gives height 16.
		Assert.Equal(new[] { 720f, 1280f }, new[] { size.width, size.height });
		Assert.Equal(16f, kCommon.convertSize("4,8", 2).height);
		Assert.Throws<ArgumentException>(() => kCommon.convertSize("768"));
		Assert.Throws<ArgumentException>(() => kCommon.convertPosistion("1,2,3"));
	}

	[Fact]
	public void BestScoreKeepsTheHighestAndHighlightDarkens() {
		kCommon.saveBestScore(120);
		kCommon.saveBestScore(80);
		Assert.Equal(120, kCommon.getBestScore());
		Texture2D image = (Texture2D)Resources.Load("Basecode/Images/btn_play");
		// A source pixel with red 1 comes out as 205/255 in each colour channel with alpha 1. The
		// source still has red 1 afterwards, so the highlight is a separate texture.
		Color pixel = kCommon.createHighlight(image).GetPixels(0)[0];
		Assert.Equal(new[] { 205 / 255f, 205 / 255f, 205 / 255f, 1 }, new[] { pixel.r, pixel.g, pixel.b, pixel.a }, new Near());
		Assert.Equal(1, image.GetPixels(0)[0].r);
	}

	[Fact]
	public void TouchGoesToTheTopMostShownControlWithinItsMargin() {
		// Released past the play button's margin, then within it: the button over the background.
		Assert.Contains("image Basecode/Images/btn_play", Screen("swipe 360 545 360 660"));
		Assert.StartsWith("image Basecode/Images/ManualScene", Screen("swipe 360 545 360 635", "wait 0.5"));
		// The pause panel's resume button is hidden until a pause.
		Assert.DoesNotContain("countdown", Screen("wait 7", "tap 360 455", "wait 0.5"));
	}

	[Fact]
	public void ContinueOnlyWithGemsForTheRetriesPrice() {
		// With kRetry 1 the price is 20. 19 gems are one short, so the result with 250 m shows
		// instead of the offer and kRetry is 0 afterwards. 20 gems show the continue screen.
		PlayerPrefs.SetInt("kGem", 19);
		PlayerPrefs.SetInt("kRetry", 1);
		kSceneManager.ChangeContinueScene(0, 250, 0);
		Engine.Frame();
		Assert.Contains("label \"250 m\"", Engine.Listing());
		Assert.Equal(0, PlayerPrefs.GetInt("kRetry"));
		PlayerPrefs.SetInt("kGem", 20);
		PlayerPrefs.SetInt("kRetry", 1);
		kSceneManager.ChangeContinueScene(0, 250, 0);
		Engine.Frame();
		Assert.StartsWith("image Basecode/Images/continue_bg", Engine.Listing());
	}

	[Fact]
	public void SpeedRisesEvery200PointsUpToThePlaformMaximum() {
		Screen(Play, "wait 1");
		Controller controller = (Controller)UnityEngine.Object.FindObjectOfType(typeof(Controller));
		float[] scores = { 199, 450, 100000 }, speeds = { 0.06f, 0.08f, 0.15f };
		for (int i = 0; i < scores.Length; i++) {
			// Sets mScore through Player.Serialize so these scores need no long run. 199 stays at
			// 0.06, 450 gives 0.08 after two 200-point steps, and 100000 stops at 0.15.
			Player.Serialize(controller, "mScore", scores[i]);
			Assert.Equal(speeds[i], controller.getSpeed(), 5);
		}
	}

	[Fact]
	public void PlaformAreasAreLaidOnceAndGemsOnlyInTheGaps() {
		Screen(Play, "wait 1");
		Controller controller = (Controller)UnityEngine.Object.FindObjectOfType(typeof(Controller));
		PlaformController first = (PlaformController)UnityEngine.Object.FindObjectOfType(typeof(PlaformController));
		List<AreaTouch> areas = first.getAreaTouch();
		first.initAreaTouch(1);
		// A second initAreaTouch must return the same list object, so the areas are laid only
		// once.
		Assert.Same(areas, first.getAreaTouch());
		Assert.Equal("Right Left Right Left", string.Join(" ", areas.Select(a => a.correctDirection)));
		// Compared exactly, with no tolerance.
		Assert.Equal(127.7f, areas[3]._endLength);
		PlaformController second = ((GameObject)UnityEngine.Object.Instantiate(controller.mPlaformGroup[1])).GetComponent<PlaformController>();
		second.initAreaTouch(1);
		areas = second.getAreaTouch();
		Assert.Equal("Right Left Left Left Right Right", string.Join(" ", areas.Select(a => a.correctDirection)));
		// Each gap gets one or two gems, evenly spaced up to the next area's start.
		UnityEngine.Object[] before = UnityEngine.Object.FindObjectsOfType(typeof(rotate));
		for (int i = 0; i < 4; i++) {
			second.createDiamond();
		}
		Assert.NotNull(first.transform.FindChild("Star Holder"));
		int[] gaps = new int[areas.Count];
		foreach (rotate gem in UnityEngine.Object.FindObjectsOfType(typeof(rotate)).Except(before)) {
			// A gem belongs to the first area whose begin percent is at or past it, with 1e-6
			// slack for rounding.
			int gap = areas.FindIndex(a => gem.mPosPerccentage <= a._beginPercent + 1e-6f);
			float from = gap == 0 ? 0 : areas[gap - 1]._endPercent, to = areas[gap]._beginPercent;
			// A gem must sit at the area's start, or halfway between the previous area's end (0
			// for the first gap) and that start.
			Assert.Contains(new[] { to, (from + to) / 2 }, at => Math.Abs(at - gem.mPosPerccentage) < 1e-5);
			gaps[gap]++;
		}
		// Four calls that each put one or two gems in a gap give 4 to 8 per gap.
		Assert.All(gaps, count => Assert.InRange(count, 4, 8));
	}

	[Fact]
	public void AreaPercentsFollowThePathLength() {
		AreaTouch jump = new AreaTouch(12, 18, iTweenPath.RouterDirection.Up, 24);
		AreaTouch turn = new AreaTouch(12, 18, iTweenPath.RouterDirection.Left, 24);
		// With length 60, 12 and 18 give 0.2 and 0.3. A jump's end at 24 gives 24/60 = 0.4, while
		// a turn's jump end equals its end percent, 0.3.
		jump.calPercent(60);
		turn.calPercent(60);
		Assert.Equal(new[] { 0.2f, 0.3f, 0.4f }, new[] { jump._beginPercent, jump._endPercent, jump._endJumpPercent }, new Near());
		Assert.Equal(0.3f, turn._endJumpPercent, 5);
	}

	/// <summary>
	/// Equals allows a gap of 1e-5. GetHashCode returns 0 for every value, so nearly equal floats
	/// never land in different hash buckets.
	/// </summary>
	class Near : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) {
			return Math.Abs(a - b) < 1e-5;
		}

		public int GetHashCode(float value) {
			return 0;
		}
	}
}
