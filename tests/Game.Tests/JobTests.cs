/*
 * End-to-end tests that play the game scene through text commands such as waits, clicks, key
 * presses, swipes, taps and focus changes. After the commands run, each test checks the outcome in
 * the status map, the log, named game objects and the singleton managers. Some tests start a run
 * or wait on a condition before checking. Others relaunch the scene to see what the data folder
 * keeps between launches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The scene, the log, the data path and the command helpers come from SceneTest. Status() is
/// indexed by name and its values are compared as text.
/// </summary>
public class JobTests : SceneTest
{
	[Fact]
	public void LaunchShowsTheMainMenuWithTheHeroOnTheStartPlatform()
	{
		Run("wait 3");
		var status = Status();
		Assert.Equal("MainMenu", status["state"]);
		Assert.Equal("Version: 1.0", status["version"]);
		Assert.Equal("true", status["grounded"]);
		// The velocity is x,y with two decimals, so a hero standing on the start platform reads
		// 0.00,0.00.
		Assert.Equal("0.00,0.00", status["velocity"]);
		Assert.True(Symbols().Length >= 2);
		Assert.NotNull(GameObject.Find("Credits"));
		// The Startup interstitial is not shown on a fresh launch.
		Assert.DoesNotContain("interstitial: Startup", Log);

		// The Startup interstitial does appear after the app loses focus and is launched again,
		// one second in.
		Run("focus off");
		Relaunch();
		Run("wait 1");
		Assert.Contains("interstitial: Startup", Log);
	}

	[Fact]
	public void EscapeShowsTheExitNoticeAndTwiceQuits()
	{
		// A first Escape only shows ExitNotice. The notice is gone 1.5 s later and the game has
		// not quit.
		Run("wait 2", "key Escape");
		Assert.NotNull(GameObject.Find("ExitNotice"));
		Run("wait 1.5");
		Assert.Null(GameObject.Find("ExitNotice"));
		Assert.False(mScene.Quit);

		// A second Escape within half a second quits, logs QUIT! and leaves at least one .dat file
		// in the data folder.
		Run("key Escape", "wait 0.5", "key Escape");
		Assert.True(mScene.Quit);
		Assert.Contains("QUIT!", Log);
		Assert.NotEmpty(Directory.GetFiles(DataPath, "*.dat"));
	}

	[Fact]
	public void PlayShowsTheGameControls()
	{
		Run("wait 2", "click Play", "wait 1");
		Assert.Equal("Game", Status()["state"]);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("PauseButton"));
		Assert.NotNull(GameObject.Find("Score"));
		Assert.NotNull(GameObject.Find("Swipe"));
		Assert.Null(GameObject.Find("Play"));
		// By the time play starts, a GameOver interstitial is already cached.
		Assert.True(Chartboost.hasInterstitial(CBLocation.GameOver));
	}

	[Fact]
	public void SwipingASymbolScoresAndAMissFails()
	{
		Run("wait 1", "click Play", "wait 1");
		int count = Symbols().Length;

		// A swipe across all nine cells matches no symbol, so the fail sound plays and the score
		// stays 0.
		Run("swipe 0 1 2 5 4 3 6 7 8");
		Assert.Contains("sound: swipe_fail", Log);
		Assert.Equal("0", Status()["score"]);

		Swipe(Symbols()[0]);
		Assert.Contains("sound: swipe_success", Log);
		Assert.Equal("1", Status()["score"]);
		// A matched symbol scores one point and is taken off the screen, so the count drops by
		// exactly one.
		Assert.Equal(count - 1, Symbols().Length);
	}

	[Fact]
	public void SwipeTakesTheMiddleCellBetweenCellsTwoApart()
	{
		Run("wait 1", "click Play", "wait 1");
		RandomSymbol symbol = SymbolManager.instance.getNextSymbol();
		symbol._Sequence.Clear();
		// The next symbol's path becomes three cells on a diagonal. The swipe names only the two
		// ends, so it scores only if the cell between them is filled in.
		symbol._Sequence.AddRange(new[] { new Point(0, 2), new Point(1, 1), new Point(2, 0) });

		Run("swipe 6 2");
		Assert.Equal("1", Status()["score"]);
	}

	[Fact]
	public void ASwipeStartingOffADotDrawsNothing()
	{
		// A swipe that starts off every dot draws nothing, so no sound of any kind is logged and
		// the score stays 0.
		Run("wait 1", "click Play", "wait 1", "swipe off");
		Assert.DoesNotContain("sound:", Log);
		Assert.Equal("0", Status()["score"]);
	}

	[Fact]
	public void MatchingTheStartSymbolsStartsTheRun()
	{
		StartRun();
		Assert.Contains("analytics: Start", Log);
		// Once the run has started, the hero's move behaviour is enabled.
		Assert.True(GameManager.instance.mHero.GetComponent<BehaviorMove>().enabled);
		// The tutorial Finger does not appear four seconds into a run.
		Run("wait 4");
		Assert.Null(GameObject.Find("Finger"));
	}

	[Fact]
	public void TheTutorialTracesTheNextSymbolAfterIdling()
	{
		Run("wait 1", "click Play", "wait 1");
		Assert.Null(GameObject.Find("Finger"));
		// After three idle seconds the Finger appears, and within 0.6 s it has moved along the
		// next symbol.
		Run("wait 3");
		GameObject finger = GameObject.Find("Finger");
		Assert.NotNull(finger);
		Vector3 start = finger.transform.localPosition;
		Run("wait 0.6");
		Assert.NotEqual(start, finger.transform.localPosition);

		// A swipe hides the Finger, and it comes back after another 3.5 idle seconds.
		Run("swipe off");
		Assert.Null(GameObject.Find("Finger"));
		Run("wait 3.5");
		Assert.NotNull(GameObject.Find("Finger"));
	}

	[Fact]
	public void TheHeroRunsToTopSpeedAndTheCameraFollows()
	{
		Run("wait 1");
		Assert.Equal("idle", Status()["clip"]);
		StartRun();
		float cameraX = Camera.main.transform.position.x;
		Run("wait 3");
		var status = Status();
		Assert.Equal("true", status["grounded"]);
		Assert.Equal("run", status["clip"]);
		// After three seconds of running, the horizontal speed must lie between 5.5 and 6.1.
		Assert.InRange(X(status["velocity"]), 5.5f, 6.1f);
		Assert.True(float.Parse(status["distance"], System.Globalization.CultureInfo.InvariantCulture) > 10f);
		// The camera must have moved more than 10 units right of where it was when the run began.
		Assert.True(Camera.main.transform.position.x > cameraX + 10f);
	}

	[Fact]
	public void TheLevelIsEndlessAndShiftsBack()
	{
		StartRun();
		GameObject start = Object.FindObjectsOfType<StartGameTrigger>()[0].gameObject;
		// The hero is made immortal so that enemies cannot end the run before the distance is
		// reached.
		GameManager.instance.mHero.GetComponent<BehaviorMortal>().mImmortalMode = true;
		int resets = 0;
		// Counts how many times the level is moved back toward the origin.
		PlatformManager.instance.EvtOnResetPosition += offset => resets++;
		Assert.True(WaitFor(() => GameManager.instance.DistanceTraveled > 62f, 30f));
		var status = Status();
		// After more than 62 units the level count is 2 and exactly one reset has happened. The
		// hero's x is back in 0..30, so the world was shifted back under the hero rather than the
		// hero running on.
		Assert.Equal("2", status["level"]);
		Assert.Equal(1, resets);
		Assert.InRange(X(status["hero"]), 0f, 30f);
		Assert.Contains(Object.FindObjectsOfType<SpawnBox>(), s => s.name == "SpawnBox");
		// The start platform, once passed, is back in its pool.
		Assert.True(Pooled(start));
	}

	[Fact]
	public void SymbolsFollowTheirPlatformsAndTheNextIsTheLeftmost()
	{
		StartRun();
		RandomSymbol next = SymbolManager.instance.getNextSymbol();
		// Only symbols with a match handler are checked, and none of them lies left of the next
		// symbol.
		Assert.All(Object.FindObjectsOfType<RandomSymbol>().Where(s => s.mEvtSymbolMatched != null),
			s => Assert.True(s._Transform.position.x >= next._Transform.position.x));
		GameManager.instance.mHero.GetComponent<BehaviorMortal>().mImmortalMode = true;
		Run("wait 12");
		// After 12 s, every symbol's parent is still active, so no symbol is left behind on a
		// platform that went away.
		Assert.All(Object.FindObjectsOfType<RandomSymbol>(), s => Assert.True(s.transform.parent.gameObject.activeInHierarchy));
	}

	[Fact]
	public void TappingADestructibleBreaksItAndScores()
	{
		StartRun();
		// Waits until three destructibles are counted before tapping.
		Assert.True(WaitFor(() => Status()["destructibles"] == "3", 20f));
		int score = int.Parse(Status()["score"]);
		// One tap breaks one destructible. It adds exactly one point, sets the destroyed count to
		// 1 and plays crate_break.
		Run("tap");
		Assert.Equal((score + 1).ToString(), Status()["score"]);
		Assert.Equal(1, GameManager.instance.DestructibleDestroyed);
		Assert.Contains("sound: crate_break", Log);
		// The single CrateFX effect must be back in its pool two seconds later.
		GameObject fx = Object.FindObjectsOfType<ObjectPoolInstance>().Single(p => p.name == "CrateFX").gameObject;
		Run("wait 2");
		Assert.True(Pooled(fx));

		GameObject crates = Object.FindObjectsOfType<AutoSelfDestruct>().First(a => a.name == "Crates").gameObject;
		// Two more taps break the rest, and the Crates group is pooled within three seconds.
		Run("tap", "tap", "wait 3");
		Assert.True(Pooled(crates));
	}

	[Fact]
	public void MeteorsBreakOnLandingWithoutScoring()
	{
		StartRun();
		GameManager.instance.mHero.GetComponent<BehaviorMortal>().mImmortalMode = true;
		List<Vector2> spawns = new List<Vector2>();
		GameObject[] flying = new GameObject[0];
		// Steps of 0.02 s for up to 60*40 = 2400 steps, or 48 s, stopping early once 8 meteors
		// have been recorded.
		for (int i = 0; i < 60 * 40 && spawns.Count < 8; i++)
		{
			Run("wait 0.02");
			GameObject[] meteors = Object.FindObjectsOfType<Tappable>().Where(t => t.name == "Meteor").Select(t => t.gameObject).ToArray();
			// Meteors that were not there one step earlier have just spawned, so their position is
			// their spawn point.
			foreach (GameObject m in meteors.Except(flying))
			{
				SpawnBox box = Object.FindObjectsOfType<SpawnBox>().OrderBy(b => Mathf.Abs(b.transform.position.x - m.transform.position.x)).First();
				// The offset is taken from the nearest box's rect position and divided by the
				// rect's width and height. For example, 1 unit on a rect 4 units wide gives 0.25.
				Vector3 offset = m.transform.position - box.transform.position - (Vector3)box.mRect.position;
				spawns.Add(new Vector2(offset.x / box.mRect.width, offset.y / box.mRect.height));
			}
			flying = meteors;
		}
		Assert.Equal(8, spawns.Count);
		// Every spawn must lie within ±0.5 of the rect position. At least one must sit well to the
		// left and at least one well above or below.
		Assert.All(spawns, o => Assert.True(Mathf.Abs(o.x) <= 0.5f && Mathf.Abs(o.y) <= 0.5f));
		Assert.Contains(spawns, o => o.x < -0.1f);
		Assert.Contains(spawns, o => Mathf.Abs(o.y) > 0.25f);
		Assert.True(WaitFor(() => Object.FindObjectsOfType<Tappable>().Any(t => t.name == "Meteor"), 30f));
		GameObject meteor = Object.FindObjectsOfType<Tappable>().First(t => t.name == "Meteor").gameObject;
		// Turns off the first spawn box before the final four seconds.
		Object.FindObjectsOfType<SpawnBox>()[0].enabled = false;
		int score = GlobalStats.instance.lastScore;
		Run("wait 4");
		// A landing meteor leaves the last score unchanged and ends up back in its pool.
		Assert.Equal(score, GlobalStats.instance.lastScore);
		Assert.True(Pooled(meteor));
	}

	/// <summary>
	/// The hero stays mortal and the test waits up to 90 for the game to reach GameOver.
	/// </summary>
	void DieToAnEnemy()
	{
		StartRun();
		Assert.True(WaitFor(() => Status()["state"] == "GameOver", 90f));
	}

	[Fact]
	public void MeetingAnEnemyEndsTheGame()
	{
		StartRun();
		// The score is set by hand so that the game-over screen shows 1234. With nothing played
		// before, 1234 also becomes the best.
		GlobalStats.instance.lastScore = 1234;
		Assert.True(WaitFor(() => Status()["state"] == "GameOver", 90f));
		var status = Status();
		Assert.Equal("1", status["played"]);
		Assert.Equal("1234", status["best"]);
		Assert.Equal("none", status["hero"]);
		Assert.Contains("analytics: Score 1234", Log);
		Assert.Contains("analytics: Duration", Log);
		// The game-over labels show the score with a thousands separator, 1,234.
		Assert.Equal("1,234", GameObject.Find("ScoreValue").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("1,234", GameObject.Find("BestValue").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("medal_gold", status["medal"]);
		Assert.NotNull(GameObject.Find("Shine0"));
		// With the hero gone, the status reads none, and a HeroPieces effect comes from its pool.
		Assert.Contains(Object.FindObjectsOfType<ObjectPoolInstance>(), p => p.name == "HeroPieces");
	}

	[Fact]
	public void AnImmortalHeroIsNeitherKilledNorPushedByEnemies()
	{
		StartRun();
		Movable hero = GameManager.instance.mHero;
		hero.GetComponent<BehaviorMortal>().mImmortalMode = true;
		// Waits until something blocks the hero. The hero must then hold the same x to two
		// decimals for three seconds and stay alive in Game.
		Assert.True(WaitFor(() => hero.IsWalled, 40f));
		float x = hero.transform.position.x;
		Run("wait 3");
		Assert.Equal(x, hero.transform.position.x, 2);
		Assert.Equal("Game", Status()["state"]);
		Assert.NotEqual("none", Status()["hero"]);
	}

	[Fact]
	public void RetryAfterTheThirdGameShowsAnInterstitialAndRestarts()
	{
		// Two games already played makes this death the third game. Retry after it shows the
		// GameOver interstitial.
		GlobalStats.instance.gamePlayedCount = 2;
		DieToAnEnemy();
		Run("wait 1", "click Retry", "wait 3");
		Assert.Contains("interstitial: GameOver", Log);
		var status = Status();
		Assert.Equal("Game", status["state"]);
		Assert.Equal("0", status["score"]);
		Assert.Equal("0", status["level"]);
		// After a retry, the score and level are 0 and the pause button shows home, as it does
		// before a run starts.
		Assert.Equal("home", status["icon"]);
		Assert.NotEqual("none", status["hero"]);
	}

	[Fact]
	public void HomeFromGameOverGoesToTheMainMenu()
	{
		DieToAnEnemy();
		Run("wait 1", "click Home", "wait 3");
		Assert.DoesNotContain("interstitial: GameOver", Log);
		Assert.Equal("MainMenu", Status()["state"]);
	}

	[Fact]
	public void PauseStopsTimeAndResumeGoesOn()
	{
		StartRun();
		Run("click PauseButton", "wait 1");
		Assert.Equal("Pause", Status()["state"]);
		// Pausing sets the time scale to 0, so the hero's reported position does not change over
		// one more second.
		Assert.Equal(0f, Time.timeScale);
		string hero = Status()["hero"];
		Run("wait 1");
		Assert.Equal(hero, Status()["hero"]);

		Run("click Resume", "wait 2");
		Assert.Equal("Game", Status()["state"]);
		Assert.NotEqual(hero, Status()["hero"]);

		// Losing focus also pauses. Restart from the pause menu begins a new game that waits for
		// its start again, with the home icon shown.
		Run("focus off", "wait 1");
		Assert.Equal("Pause", Status()["state"]);
		Run("click Restart", "wait 1");
		Assert.Equal("Game", Status()["state"]);
		Assert.Equal("home", Status()["icon"]);
	}

	[Fact]
	public void PauseHomeRestartsInTheMainMenu()
	{
		StartRun();
		// Home from the pause menu goes to MainMenu with score 0 and the time scale back at 1.
		Run("wait 1", "click PauseButton", "wait 1", "click Home", "wait 2");
		var status = Status();
		Assert.Equal("MainMenu", status["state"]);
		Assert.Equal("0", status["score"]);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ThePauseButtonGoesHomeBeforeTheRun()
	{
		Run("wait 1", "click Play", "wait 1");
		Assert.Equal("home", Status()["icon"]);
		// Before the run, the pause button acts as home and returns to the main menu.
		Run("click PauseButton", "wait 2");
		Assert.Equal("MainMenu", Status()["state"]);
	}

	[Fact]
	public void TheSoundToggleSilencesTheEffects()
	{
		Run("wait 1", "click Sound");
		Assert.Equal("off", Status()["sound"]);
		// With sound off, the Off marker's renderer is enabled.
		Assert.True(GameObject.Find("Off").GetComponent<Renderer>().enabled);
		// A failed swipe would play a sound, so with sound off the log must hold no sound line at
		// all.
		Run("click Play", "wait 1", "swipe 0 1 2 5 4 3 6 7 8");
		Assert.DoesNotContain("sound:", Log);

		// Sound can be turned back on from the pause menu, which hides the Off marker.
		Run("click PauseButton", "wait 2", "click Sound");
		Assert.Equal("on", Status()["sound"]);
		Assert.False(GameObject.Find("Off").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void StatsAreSavedEncryptedAndReadBack()
	{
		// A fresh data folder counts as the first session.
		Assert.True(GlobalStats.instance.firstSession);
		GlobalStats.instance.bestScore = 12;
		GlobalStats.instance.gamePlayedCount = 4;
		Run("wait 1", "click Sound", "focus off");
		string file = Directory.GetFiles(DataPath, "*.dat").Single();
		// Losing focus writes exactly one .dat file. Read as text, it gives no table through
		// hashtableFromJson, so the saved bytes are not plain JSON.
		Assert.Null(System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(file)).hashtableFromJson());

		// After a relaunch, the best score, games played and sound setting are read back, and the
		// session is no longer the first.
		Relaunch();
		var status = Status();
		Assert.Equal("12", status["best"]);
		Assert.Equal("4", status["played"]);
		Assert.Equal("off", status["sound"]);
		Assert.False(GlobalStats.instance.firstSession);
	}

	[Fact]
	public void KeyRRestartsTheRun()
	{
		StartRun();
		Run("wait 2", "key R", "wait 2");
		var status = Status();
		Assert.Equal("Game", status["state"]);
		Assert.Equal("0", status["score"]);
		Assert.Equal("home", status["icon"]);
		// R restarts into Game with score 0, and the hero does not move until the run is started
		// again.
		Assert.False(GameManager.instance.mHero.GetComponent<BehaviorMove>().enabled);
	}

	[Fact]
	public void KeyPWritesAScreenshot()
	{
		Run("wait 1", "key P");
		// The screenshot goes to the current folder, and the test deletes it after reading it.
		string file = Directory.GetFiles(".", "spaceduck-*.png").Single();
		byte[] png = File.ReadAllBytes(file);
		File.Delete(file);
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		// Bytes 16..19 are the big-endian image width: 8 signature bytes, then the 4-byte length
		// and 4-byte type of the header chunk. The width must be 600.
		Assert.Equal(600, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
	}

	[Fact]
	public void TheFpsCounterShowsTheFrameRate()
	{
		Run("wait 1.1");
		Assert.Equal("60 fps", GameObject.Find("FPS").GetComponent<tk2dTextMesh>().text);
	}
}
