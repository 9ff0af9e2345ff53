/*
 * Drives the game through its typed entry point: each test starts the program on a platform and
 * screen size, feeds lines such as press, step, axes, down, move, up or hold to Program.Run, then
 * reads the scene back by object name. Title, Begin and Die build on one another, so a test starts
 * from the furthest state it needs. Console output goes into a writer kept by the instance, so ad
 * calls and opened pages can be checked as printed text. A null from Find means the object is
 * hidden or absent.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One test a job of JOBS.md, then the rules they rest on; all driven through example/'s scenes and
// typed lines. The engine stand-in is static, so the tests run one at a time.
public class GameTests
{
	/// <summary>
	/// Every Title call points the console here, so a test that swaps in a new writer must do it
	/// before its next Title.
	/// </summary>
	StringWriter output = new StringWriter();

	// Starts as the start command does, on the splash, and loads Main.
	void Title(string platform = "WindowsEditor", int width = 600, int height = 1000)
	{
		Console.SetOut(output);
		Program.Start(platform, width, height);
		// SetAdlib lets the splash go; the splash test shows one step then loads Main, and the
		// second step reaches the title.
		Run("send SceneChange SetAdlib", "step 2");
	}

	// Through the 3 s count into a run.
	void Begin(string platform = "WindowsEditor")
	{
		Title(platform);
		// The count test shows each number held for 50 steps, so 150 steps bring the run to its
		// start.
		Run("press Start", "step 150");
	}

	// Standing still until an enemy hits and the result shows.
	void Die()
	{
		// The cap of 600 steps keeps the loop bounded if no result ever shows; callers check the
		// result themselves.
		for (int i = 0; i < 600 && Find("ResultObjs") == null; i++)
			Run("step");
	}

	/// <summary>
	/// Lines run in the given order, each as if typed.
	/// </summary>
	static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Program.Run(line);
	}

	static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	/// <summary>
	/// A hidden or absent object makes Find return null, so this throws a NullReferenceException
	/// rather than returning null.
	/// </summary>
	static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	static string Text(string name)
	{
		return Get<UILabel>(name).text;
	}

	static bool Playing(string name)
	{
		return Get<AudioSource>(name).isPlaying;
	}

	static bool Frozen()
	{
		return Get<EnemyManager>("EnemyManager").isStopEnemy;
	}

	[Fact]
	public void SplashLoadsMainTheFrameAfterSetAdlib()
	{
		Console.SetOut(output);
		Program.Start("WindowsEditor", 600, 1000);
		// SetEveryPlay and three steps leave the splash in place; only after SetAdlib does a
		// single step load Main.
		Run("send SceneChange SetEveryPlay", "step 3");
		Assert.NotNull(Find("SceneChange"));
		Run("send SceneChange SetAdlib", "step");
		Assert.Null(Find("SceneChange"));
		Assert.NotNull(Find("UIController"));
	}

	[Theory]
	[InlineData(1200, 1600, "(x:0.100, y:0.000, width:0.800, height:1.000)", "(x:0.000, y:0.000, width:0.100, height:1.000)", "(x:0.900, y:0.000, width:0.100, height:1.000)")]
	[InlineData(720, 1440, "(x:0.000, y:0.083, width:1.000, height:0.833)", "(x:0.000, y:0.000, width:1.000, height:0.083)", "(x:0.000, y:0.917, width:1.000, height:0.083)")]
	public void LetterboxSqueezesEveryCameraAndScissorsFillTheBars(int width, int height, string middle, string bar1, string bar2)
	{
		Title("WindowsEditor", width, height);
		Camera[] cameras = Camera.allCameras;
		// The rects match a 0.6 width-to-height target: 1200x1600 is 0.75, so the middle keeps
		// 0.6/0.75 = 0.8 of the width with 0.1 bars at each side; 720x1440 is 0.5, so it keeps
		// 0.5/0.6 = 0.833 of the height with 0.083 bars above and below.
		Assert.Equal(new[] { middle, middle, bar1, bar2 }, Array.ConvertAll(cameras, c => c.rect.ToString()));

		// A second GameMgr in the scene removes itself and letterboxes nothing.
		new GameObject("GameMgr2").AddComponent<GameMgr>();
		Assert.Null(Find("GameMgr2"));
		Assert.Equal(4, Camera.allCameras.Length);
	}

	[Fact]
	public void TitleScreenShowsTitleAndPlaysTitleMusic()
	{
		Title();
		Assert.NotNull(Find("TitleObjs"));
		Assert.NotNull(Find("IdleAnimation"));
		foreach (string hidden in new[] { "LabelObjs", "ResultObjs", "ResultVirus", "PauseObjs", "TalkBaloonObjs", "CountLabel" })
			Assert.Null(Find(hidden));
		Assert.True(Playing("TitleBGM"));
		// The label names what a press would do, so it reads SOUND OFF while sound is on.
		Assert.Equal("SOUND OFF", Text("SoundLabel"));
	}

	[Fact]
	public void SoundButtonTurnsSoundOffAndOn()
	{
		Title();
		Run("press Sound", "step");
		Assert.Equal("SOUND ON", Text("SoundLabel"));
		Assert.False(Playing("TitleBGM"));
		Run("press Sound");
		Assert.Equal("SOUND OFF", Text("SoundLabel"));
		Assert.True(Playing("TitleBGM"));

		// While off, neither the button nor the run's music is heard.
		Run("press Sound", "press Start", "step 151");
		Assert.False(Playing("ButtonSE"));
		Assert.False(Playing("InGameBGM"));
	}

	[Fact]
	public void StartCountsThreeTwoOneThenTheRunBegins()
	{
		Title();
		GameObject button = Find("StartButton");
		// The axes are set before the count ends, yet the player still stands at x 0 at "1" and
		// moves only once the run begins.
		Run("press Start", "axes 1 0");
		Assert.False(button.activeSelf);
		Assert.Null(Find("TitleObjs"));
		Assert.NotNull(Find("LabelObjs"));
		Assert.False(Playing("TitleBGM"));
		Assert.NotNull(Find("TalkBaloonObjs"));
		Assert.Equal("3", Text("CountLabel"));
		Run("step 50");
		Assert.Equal("2", Text("CountLabel"));
		Run("step 50");
		Assert.Equal("1", Text("CountLabel"));
		Assert.Equal(0, Find("Player").transform.position.x);
		Assert.True(Frozen());
		// The third 50 steps plus one more end the count.
		Run("step 51");
		Assert.Null(Find("TalkBaloonObjs"));
		Assert.True(Playing("InGameBGM"));
		Assert.False(Frozen());
		Assert.True(Find("Player").transform.position.x > 0);
	}

	[Fact]
	public void PlayTimeRunsAndStopsWithTheRun()
	{
		Begin();
		Run("step 51");
		// 51 steps show as 00:01.01, minutes, seconds and hundredths.
		Assert.Equal("00:01.01", Text("TimeLabel"));
		Run("step 150");
		string end = Text("TimeLabel");
		// Standing still, the player is hit within those 150 steps, so 100 more leave the time as
		// it was.
		Run("step 100");
		Assert.Equal(end, Text("TimeLabel"));
	}

	[Fact]
	public void AxesMoveThePlayerBySpeedWithItsClip()
	{
		Begin();
		Run("axes 1 0", "step 25");
		Vector3 at = Find("Player").transform.position;
		// 25 steps along x moved the player 0.3, and the clip follows the direction of the latest
		// axes.
		Assert.Equal(0.3f, at.x, 3);
		Assert.True(Get<tk2dSpriteAnimator>("Player").IsPlaying("Right"));
		Run("axes 0 -1", "step 25");
		Assert.Equal(-0.3f, Find("Player").transform.position.y, 3);
		Assert.True(Get<tk2dSpriteAnimator>("Player").IsPlaying("Down"));
	}

	[Fact]
	public void TouchesAboveTheCrossLineMoveAndBelowItFreeze()
	{
		Begin("Android");
		// Touch 1 at height 500 lies above the cross line and touch 2 at 150 below it; the first
		// touch already plays AvoidSE.
		Run("down 1 300 500", "step");
		Assert.True(Playing("AvoidSE"));
		Run("move 1 50 0", "step");
		// Dragging touch 1 by 50 pixels moved the player 0.6.
		Assert.Equal(0.6f, Find("Player").transform.position.x, 3);
		Assert.False(Frozen());

		Run("down 2 300 150", "step 2");
		Assert.True(Frozen());
		Assert.NotNull(Find("FreezeSprite"));
		// Lifting both touches ends the freeze and returns the player to the Idle clip.
		Run("up 2", "up 1", "step");
		Assert.False(Frozen());
		Assert.True(Get<tk2dSpriteAnimator>("Player").IsPlaying("Idle"));
	}

	[Fact]
	public void WavesOfFourFlyAndGoBackToThePoolOutsideTheField()
	{
		Begin();
		Get<CharacterController>("Player").enabled = false;
		Run("step 51");
		GameObject[] wave = Array.ConvertAll(new[] { "1 item", "2 item", "4 item", "5 item" }, Find);
		// The four items of a wave start at fixed points: two at y 5, one at x 3 and one at x -3.
		Assert.Equal(5, wave[0].transform.position.y);
		Assert.Equal(3, wave[1].transform.position.x);
		Assert.Equal(-3, wave[2].transform.position.x);
		Assert.Equal(5, wave[3].transform.position.y);
		float far = wave[0].transform.position.magnitude;
		Find("TimeManager").GetComponent<TimeManager>().waveInterval = 100;
		Run("step");
		// In one step the first item's distance from the origin shrinks by 0.06.
		Assert.Equal(far - 0.06f, wave[0].transform.position.magnitude, 3);
		Assert.True(wave[3].transform.position.y < 5);

		Run("step 250");
		// Within 250 steps all four are deactivated, that is, back in their pool.
		Assert.All(wave, enemy => Assert.False(enemy.activeSelf));
	}

	[Fact]
	public void FreezeDrainsTheGaugeStopsEnemiesAndLeavesShadows()
	{
		Begin();
		Run("hold Space", "step 60");
		// 60 held steps drained 0.12 of the gauge, 0.002 a step, and freeze halves the player's
		// scale.
		Assert.Equal(0.88f, Get<UISlider>("FreezeGauge").value, 3);
		Assert.True(Frozen());
		Assert.NotNull(Find("FreezeSprite"));
		// While frozen, the first wave, which is out after 51 steps in the waves test, has not
		// appeared.
		Assert.Null(Find("1 item"));
		Assert.Equal(0.5f, Find("Player").transform.localScale.x, 3);
		Assert.NotNull(Find("Shadow(Clone)"));
		// Once all 50 shadows are out, one more is simply not made.
		for (int i = 0; i < 50; i++)
			Find("ShadowManager").SendMessage("CreateShadow", "Idle");
		Run("release Space", "step 20");
		Assert.False(Frozen());
		Assert.Null(Find("FreezeSprite"));
		Assert.Equal(1, Find("Player").transform.localScale.x, 3);
	}

	[Fact]
	public void AnEmptyGaugeEndsFreezeWhileSpaceIsHeld()
	{
		Begin();
		Get<UISlider>("FreezeGauge").value = 0.01f;
		Run("hold Space", "step 3");
		Assert.True(Frozen());
		Run("step 5");
		// At 0.002 a step, 0.01 lasts five steps, so eight steps empty the gauge and the freeze
		// ends with Space still held.
		Assert.Equal(0, Get<UISlider>("FreezeGauge").value);
		Assert.False(Frozen());
		Assert.Null(Find("FreezeSprite"));
	}

	[Fact]
	public void AnEnemyKillsThePlayerAndTheResultShowsFourSecondsLater()
	{
		Begin();
		for (int i = 0; i < 150 && !Get<tk2dSpriteAnimator>("Player").IsPlaying("Death1"); i++)
			Run("step");
		Assert.True(Playing("PlayerDeadSE"));
		Assert.True(Frozen());
		string time = Text("TimeLabel");
		Run("step 60");
		Assert.True(Get<tk2dSpriteAnimator>("Player").IsPlaying("Death2"));
		// The clock stopped at the hit and stays through Death2.
		Assert.Equal(time, Text("TimeLabel"));
		Run("step 180");
		// 240 steps after the hit the result is still hidden; it shows within 20 more.
		Assert.Null(Find("ResultObjs"));
		Run("step 20");
		Assert.NotNull(Find("ResultObjs"));
		// 304_Label shows this run's time and 306_Label the best; a first best is this run's time,
		// saved as the string of ReturnPlayTime.
		Assert.Equal(time, Text("304_Label"));
		Assert.Equal(time, Text("306_Label"));
		Assert.Equal(Find("TimeManager").GetComponent<TimeManager>().ReturnPlayTime().ToString(), PlayerPrefs.GetString("BestScore"));
	}

	[Fact]
	public void TheBestTimeIsKeptWhenLongerAndReplacedWhenShorter()
	{
		Begin();
		PlayerPrefs.SetString("BestScore", "100.5");
		Die();
		// A stored 100.5 shows as 01:40.50 and, being longer than this run, stays.
		Assert.Equal("01:40.50", Text("306_Label"));
		Assert.Equal("100.5", PlayerPrefs.GetString("BestScore"));

		Begin();
		PlayerPrefs.SetString("BestScore", "0.5");
		Die();
		// A stored 0.5 is shorter than the run, so the run's time replaces it.
		Assert.Equal(Text("304_Label"), Text("306_Label"));
		Assert.NotEqual("0.5", PlayerPrefs.GetString("BestScore"));
	}

	[Fact]
	public void BackKeyPausesThePlayAndResumeGoesOn()
	{
		Begin("Android");
		// Touch 2 low on the screen freezes the play before the pause.
		Run("step 51", "down 2 300 150", "step 2");
		GameObject enemy = Find("1 item");
		Assert.True(Frozen());
		// The back key still held pauses once, and does not pause again after Resume.
		Run("hold Escape", "step");
		Assert.NotNull(Find("PauseObjs"));
		Assert.True(Get<PlayerScript>("Player").isPause);
		// Pausing also ends the freeze.
		Assert.False(Frozen());
		Vector3 at = enemy.transform.position;
		string time = Text("TimeLabel");
		Run("step 60");
		// For 60 paused steps neither the enemy nor the clock moves.
		Assert.Equal(at, enemy.transform.position);
		Assert.Equal(time, Text("TimeLabel"));
		Run("press Resume", "step");
		Assert.Null(Find("PauseObjs"));
		Assert.NotEqual(time, Text("TimeLabel"));
		Assert.NotEqual(at, enemy.transform.position);
	}

	[Fact]
	public void BackKeyAtTheTitleShowsThePopBanner()
	{
		Title("Android");
		Run("hold Escape", "step");
		Assert.True(Playing("ButtonSE"));
		Assert.NotNull(Find("PopBannerObj"));
	}

	[Fact]
	public void RestartLoadsMainAnewAndKeepsTheBestTime()
	{
		Begin("Android");
		Die();
		string best = PlayerPrefs.GetString("BestScore");
		// Clearing the output keeps only what Restart prints.
		output.GetStringBuilder().Clear();
		Run("press Restart");
		Assert.True(Playing("ButtonSE"));
		// Both hide calls print in this order, with nothing between them.
		Assert.Contains("Adlib HideBanner()\nAdlib HideRewardLink()", output.ToString());
		Run("step 2");
		Assert.NotNull(Find("TitleObjs"));
		Assert.Null(Find("ResultObjs"));
		Assert.Equal(best, PlayerPrefs.GetString("BestScore"));
		Assert.True(GameMgr.self);
		// The new Main keeps one GameMgr, and at the default 600x1000 no bars are added, so only
		// the two scene cameras remain.
		Assert.Equal(2, Camera.allCameras.Length);
	}

	[Fact]
	public void QuitEndsTheProgramDisposingPoolsAndStoppingAds()
	{
		Begin("Android");
		Run("step 51");
		GameObject enemy = Find("1 item");
		Run("press Quit");
		Assert.True(Scene.quit);
		// A destroyed object tests false, so the pooled enemy was destroyed on quit.
		Assert.False(enemy);
		Assert.Contains("Adlib StopAds()", output.ToString());
	}

	[Fact]
	public void AdsAreCalledOnAndroidOnly()
	{
		Title("Android");
		Assert.Contains("Adlib ShowBanner(Banner, True, True)", output.ToString());
		Assert.Contains("Adlib ShowRewardLink(ADLIB_REWARD_LINK_ID_3, RightBottom, 70, 155)", output.ToString());
		Run("press Start", "step 151");
		Assert.Contains("Adlib HideRewardLink()", output.ToString());
		Die();
		Assert.Contains("Adlib ShowRewardLink(ADLIB_REWARD_LINK_ID_2, LeftBottom, 150, 75)", output.ToString());
		Assert.Contains("Adlib LoadInterstitialAd()", output.ToString());
		Run("press PopBanner", "pause", "resume");
		Assert.Contains("Adlib ShowPopBanner(#ff444444, White, True, False, Bottom, 60)", output.ToString());
		// Pause then resume prints StopAds and RestartAds back to back.
		Assert.Contains("Adlib StopAds()\nAdlib RestartAds()", output.ToString());

		// Replaced before Begin, so its Title points the console at the fresh writer and the
		// Android lines above are left out.
		output = new StringWriter();
		Begin();
		Die();
		Run("press PopBanner", "pause", "press Quit");
		// On WindowsEditor none of these steps prints an ad call.
		Assert.DoesNotContain("Adlib", output.ToString());
	}

	[Fact]
	public void FacebookButtonOpensThePage()
	{
		Title();
		Run("press Facebook");
		Assert.Contains("OpenURL https://www.facebook.com/SampleStudio.Page", output.ToString());
	}

	[Fact]
	public void MemoryPoolGivesNullWhenExhaustedAndHandsOutAReturnedItem()
	{
		Title();
		GameObject prefab = Scene.Prefab(new GameObject("Item"));
		MemoryPool pool = new MemoryPool();
		pool.Create(prefab, 2);
		GameObject first = pool.NewItem();
		Assert.NotNull(pool.NewItem());
		// The pool holds two, so a third request gets null.
		Assert.Null(pool.NewItem());
		// RemoveItem deactivates the item, and the next NewItem hands that same one out, active
		// again.
		pool.RemoveItem(first);
		Assert.False(first.activeSelf);
		Assert.Same(first, pool.NewItem());
		Assert.True(first.activeSelf);
	}
}
