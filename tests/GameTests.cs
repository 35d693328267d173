/*
 * Plays the game through Program.Run, the same commands a user types, and checks sliders, texts,
 * saved ints and printed lines. Each test object sends Console output to its own StringWriter,
 * wipes saved ints and engine input, then loads the main menu. The helpers build on one another:
 * Play picks a level, WalkTo steers with the axes, CollectAll and KillOne use WalkTo, and Win
 * repeats them until a result shows.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes of example/ through the host's commands, from a first launch.
/// </summary>
public class GameTests
{
	private StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		// Clicking Sound mutes the game, and PlayOneShot prints only at a nonzero volume, so
		// without this reset later sound lines would be missing from Count.
		AudioListener.volume = 1;
		Engine.quit = false;
		Engine.axes.Clear();
		Program.Start();
	}

	static void Run(params string[] commands)
	{
		foreach(string c in commands)
		{
			Program.Run(c);
		}
	}

	static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	static float Value(string slider)
	{
		return Find(slider).GetComponent<Slider>().value;
	}

	static string Result()
	{
		return Find("Result").GetComponent<Text>().text;
	}

	static GameObject[] People()
	{
		return GameObject.FindGameObjectsWithTag("Enemy");
	}

	static Transform Player()
	{
		return Find("Player").transform;
	}

	int Count(string line)
	{
		// Splitting on the whole string gives one more piece than there are matches; for example,
		// "sound click x sound click" splits into three pieces, giving 2.
		return output.ToString().Split(line).Length - 1;
	}

	/// <summary>
	/// Chooses the level in the level menu.
	/// </summary>
	static void Play(int level)
	{
		Engine.Load(1);
		// Levels 7 to 12 sit on the second page, whose buttons Find cannot see until Page2 is
		// clicked.
		Run("click Page" + (level > 6 ? 2 : 1), "click Level" + level);
	}

	/// <summary>
	/// Steers with the axes until the object is reached or gone.
	/// </summary>
	static void WalkTo(GameObject target)
	{
		Run("enter Sprint");

		// Runs at most 2000 frames, 40 scaled seconds. The loop also stops when the target goes
		// inactive, which covers a collected coin or a killed person.
		for(int i = 0; i < 2000 && target.activeSelf; i++)
		{
			Vector3 d = target.transform.position - Player().position;

			if(d.x * d.x + d.z * d.z < 1)break;

			// The raw offset becomes the axis value without being normalized; for example, d = (3,
			// 0, 4) gives Horizontal 3 and Vertical 4.
			Engine.axes["Horizontal"] = d.x;
			Engine.axes["Vertical"] = d.z;
			Engine.Frame();
		}

		Engine.axes.Clear();
	}

	static void CollectAll()
	{
		foreach(GameObject coin in GameObject.FindGameObjectsWithTag("Collect"))
		{
			WalkTo(coin);
		}
	}

	/// <summary>
	/// Walks to the nearest person and strikes.
	/// </summary>
	static void KillOne()
	{
		GameObject nearest = People()[0];

		foreach(GameObject g in People())
		{
			if((g.transform.position - Player().position).magnitude < (nearest.transform.position - Player().position).magnitude)nearest = g;
		}

		WalkTo(nearest);
		// Waiting 0.8 s, the strike clip's length, lets the hand switch on and off and lets the
		// attack end.
		Run("click Attack1", "wait 0.8");
	}

	static void Win()
	{
		// Runs at most 100 rounds. Coins come first, then kills, and when nobody is left it waits
		// for someone to spawn.
		for(int i = 0; i < 100 && Result() == null; i++)
		{
			if(GameObject.FindGameObjectsWithTag("Collect").Length > 0)CollectAll();
			else if(People().Length == 0)Run("wait 1");
			else KillOne();
		}
	}

	[Fact]
	public void MainMenuUnlocksLevelOneMutesOpensTheStoreAndExits()
	{
		Assert.Equal(1, PlayerPrefs.GetInt("EvilWatcherLock"));
		Assert.Equal(0, PlayerPrefs.GetInt("EvilWatcherLast"));
		Run("click Sound");
		Assert.NotNull(Find("SoundX"));
		Run("click MoreGames", "click Play");
		Assert.Equal(0, Count("sound click"));
		Assert.Contains("open market://search?q=pub:ixrono", output.ToString());
		Assert.Equal(1, Application.loadedLevel);
		// Escape goes back from the level menu to the main menu, where Sound unmutes. Only the
		// second Play click is heard, and no ad shows at lock 1.
		Run("key Escape", "click Sound", "click Play", "key Escape");
		Assert.Null(Find("SoundX"));
		Assert.Equal(1, Count("sound click"));
		Assert.Equal(0, Count("ad shown"));
		Run("click Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MainMenuShowsAnAdOnceALevelIsBeaten()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 2);
		Engine.Load(0);
		Assert.Equal(1, Count("ad shown"));
	}

	[Fact]
	public void LevelMenuLocksLevelsAboveTheLockAndSwitchesPages()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 7);
		// With lock 7 the menu opens on the second page. Level8 is visible but locked, so the
		// click leaves the menu loaded; Border at x 200 marks this page and -200 the first.
		Run("click Play", "click Level8");
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Find("Lock8"));
		Assert.NotNull(Find("Number7"));
		Assert.Null(Find("Number8"));
		Assert.Equal(200, Find("Border").GetComponent<RectTransform>().anchoredPosition.x);
		Run("click Page2", "click Page1");
		Assert.Equal(2, Count("sound click"));
		Assert.Null(Find("Level7"));
		Assert.NotNull(Find("Number1"));
		Assert.Equal(-200, Find("Border").GetComponent<RectTransform>().anchoredPosition.x);
	}

	[Fact]
	public void ChoosingALevelSavesItAndLoadsItsMap()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		// These land on scenes 2, 3 and 4, which fits (level - 1) mod 3 + 2: for example, 10 gives
		// 9 mod 3 = 0, so index 2.
		int[] levels = { 10, 5, 9 };

		for(int i = 0; i < 3; i++)
		{
			Play(levels[i]);
			Assert.Equal(i + 2, Application.loadedLevel);
			Assert.Equal(levels[i], PlayerPrefs.GetInt("EvilWatcherLast"));
		}
	}

	[Fact]
	public void LevelSetupComesFromTheLevelsLine()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		Play(4);
		GameManager manager = Find("Manager").GetComponent<GameManager>();
		Assert.Equal(GameManager.Mode.KillPeople, manager.mode);
		Assert.Equal(35, manager.maximumEnemyAlive);
		// Level 4 is a kill level: 15 people to kill, at most 35 alive at once, and no coins.
		Assert.Equal(15, People().Length);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Collect"));
		Assert.Equal(224.12f, Player().position.x);
		Assert.Contains("15 PEOPLE</color> IN <color=#ffff00ff>170</color>", Find("Mission").GetComponent<Text>().text);
		Assert.NotNull(Find("People"));
		Run("wait 4");
		Assert.Null(Find("Mission"));
		Assert.Equal(0.92f, Value("Health"), 2);
		Play(7);
		Assert.Equal(9, GameObject.FindGameObjectsWithTag("Collect").Length);
		Assert.Contains("9 COINS", Find("Mission").GetComponent<Text>().text);
	}

	[Fact]
	public void CollectingEveryCoinWinsAndUnlocksOnlyTheNextLevel()
	{
		Run("click Play", "click Level1");
		CollectAll();
		Assert.Equal(3, Count("sound collect"));
		Assert.Equal(1, Value("Coins"));
		Assert.Equal("COMPLETE!", Result());
		Assert.Equal(2, PlayerPrefs.GetInt("EvilWatcherLock"));
		// The panel appears after a delay, within the three seconds waited next, and MoreGames
		// stays hidden after a win.
		Assert.Null(Find("ResultPanel"));
		Run("wait 3");
		Assert.NotNull(Find("Stars"));
		Assert.Null(Find("MoreGames"));
		Run("click Restart");
		Assert.Null(Result());
		Win();
		Assert.Equal(2, PlayerPrefs.GetInt("EvilWatcherLock"));
		Run("wait 3", "click Next");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("EvilWatcherLast"));
	}

	[Fact]
	public void KillingTheSetNumberWinsAndNoTimeOutFollows()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		Play(2);
		Run("wait 5");
		KillOne();
		Assert.True(Value("Health") > 0.98f);
		Assert.True(Value("People") >= 0.1f);
		Assert.NotNull(Find("Blood"));
		// Each kill adds 0.1 to People and plays one blood sound.
		Assert.Equal(Count("sound blood") / 10.0f, Value("People"));
		Win();
		Assert.Equal("COMPLETE!", Result());
		float time = Value("Time");
		Run("wait 150");
		Assert.Equal("COMPLETE!", Result());
		// After a win the countdown stops, so 150 more seconds neither change Time nor bring
		// TIME'S UP.
		Assert.Equal(time, Value("Time"));
		Assert.NotNull(Find("Next"));
	}

	[Fact]
	public void TimeRunsOutAfterItsDelayAndLoses()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		Play(2);
		Run("wait 2");
		Assert.Equal(1, Value("Time"));
		Run("wait 90");
		Assert.True(Value("Time") < 0.41f);
		KillOne();
		Run("wait 60");
		Assert.Equal("TIME'S UP!", Result());
		Run("wait 3", "click MoreGames");
		Assert.Contains("open market://search?q=ixrono,", output.ToString());
	}

	[Fact]
	public void EmptyHealthOrAFallKillsThePlayerOnce()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		Play(12);
		Run("wait 24");
		Assert.Null(Result());
		// The first 24 s leave the player alive. Walking forward then lasts until health runs out,
		// and the die sound plays only once even though frames go on.
		Run("wait 2", "axis Vertical 1", "wait 180");
		Assert.Equal("DEAD!", Result());
		Assert.Equal(1, Count("sound die"));
		Assert.Equal(114.06f, Player().position.x);
		Play(1);
		Player().position = new Vector3(0, -1, 0);
		Run("wait 1");
		Assert.Equal("DEAD!", Result());
		Assert.Equal(2, Count("sound die"));
	}

	[Fact]
	public void PeopleSpawnUpToTheCapAndAreReused()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		Play(2);
		Assert.Equal(10, People().Length);
		Run("wait 4.1");
		Assert.Equal(11, People().Length);
		Run("wait 68");
		// Ten people at the start, one more near 4.1 s, and 25 by 72 s.
		Assert.Equal(25, People().Length);
		int made = Engine.objects.Count;
		KillOne();
		Run("wait 4");
		Assert.Equal(26 - Count("sound blood"), People().Length);
		// Objects grow by one per kill while the number of people comes back, so a spawn reuses an
		// inactive person instead of making a new object.
		Assert.Equal(made + Count("sound blood"), Engine.objects.Count);
	}

	[Fact]
	public void PlayerMovesRelativeToTheCameraSprintsAndLooks()
	{
		Run("click Play", "click Level1", "wait 1");
		Assert.Equal(0, Player().position.y);
		TPCamera cam = Camera.main.GetComponent<TPCamera>();
		Run("axis Mouse X 1", "axis Mouse Y -1", "wait 0.9", "axis Mouse X 0", "axis Vertical 1", "wait 1");
		// Holding Mouse Y at -1 pins the pitch at its 80-degree limit. The 0.9 s of Mouse X turns
		// forward to +x, so Vertical 1 moves the player 8 units a second along x, the moveSpeed
		// set in Scenes.
		Assert.Equal(80, cam.mouseY);
		Vector3 start = Player().position;
		Run("wait 1");
		Assert.Equal(8, Player().position.x - start.x, 1);
		Assert.Equal(start.z, Player().position.z, 1);
		start = Player().position;
		Run("enter Sprint", "wait 1");
		Assert.Equal(12, Player().position.x - start.x, 1);
		Assert.True((cam.transform.position - Player().position).magnitude < 9);
	}

	[Fact]
	public void AnAttackStrikesWithItsHandAndBlocksTheNextUntilItEnds()
	{
		Run("click Play", "click Level1", "click Attack1", "wait 0.3");
		Player player = Player().GetComponent<Player>();
		Assert.True(player.leftHand.enabled);
		Run("click Attack2", "wait 0.4");
		// At 0.7 s the left hand is off again, and Attack2, pressed while the first attack was
		// still running, was ignored.
		Assert.False(player.leftHand.enabled);
		Assert.Equal(0, Count("sound attack2"));
		Run("wait 0.2", "click Attack2", "wait 0.3");
		Assert.Equal(1, Count("sound attack1"));
		Assert.True(player.rightHand.enabled);
	}

	[Fact]
	public void PauseFreezesHealthSpawningAndTheCountdown()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		Play(2);
		Run("wait 3", "key Escape");
		float health = Value("Health");
		float time = Value("Time");
		Run("wait 10");
		Assert.NotNull(Find("PausePanel"));
		Assert.Equal(health, Value("Health"));
		Assert.Equal(time, Value("Time"));
		// Escape pauses the game: ten seconds change neither the health, the countdown nor the ten
		// people.
		Assert.Equal(10, People().Length);
		Run("click Resume", "wait 2");
		Assert.Equal(11, People().Length);
		Run("click Pause");
		Assert.NotNull(Find("PausePanel"));
		Run("click Levels");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AKillRefillsButCountsOnlyInKillModeAndACoinOnlyInCollectMode()
	{
		Run("click Play", "click Level1", "wait 10");
		KillOne();
		Assert.True(Value("Health") > 0.98f);
		Assert.Equal(0, Value("Coins"));
		Assert.Equal(0, Find("Manager").GetComponent<GameManager>().peopleSlider.value);
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		Play(2);
		GameObject coin = Find("Manager").GetComponent<GamePositions>().coins[0];
		// Coins start inactive in a kill level. Switched on here by hand, this one still plays the
		// collect sound but counts nothing.
		coin.SetActive(true);
		WalkTo(coin);
		Assert.Equal(1, Count("sound collect"));
		Assert.Equal(0, Value("People"));
		Assert.Equal(0, Value("Coins"));
		Assert.Null(Result());
	}

	[Fact]
	public void NextWrapsFromTheRocksToTheVillageAndEndsAfterLevelTwelve()
	{
		PlayerPrefs.SetInt("EvilWatcherLock", 12);
		Play(3);
		Win();
		Run("wait 3", "click Next");
		// Next after level 3 in the Rocks goes to level 4, back in the Village; Next after level
		// 12 goes to the main menu.
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(4, PlayerPrefs.GetInt("EvilWatcherLast"));
		Play(12);
		Win();
		Assert.Equal("COMPLETE!", Result());
		Run("wait 3", "click Next");
		Assert.Equal(0, Application.loadedLevel);
	}
}
