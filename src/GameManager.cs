/*
 * Runs a single level. On Awake it reads the saved level number, applies that level's mode, limits
 * and start pose, sets up the HUD and spawns the first enemies. Each frame, Update spawns more
 * enemies up to a cap, drains the health slider and checks for death or the pause key. The Player
 * calls CollectCoin, and KilledEnemy receives a death position; both advance the coin or kill
 * slider. Whichever path first calls GameFinished decides the result, since later calls are
 * ignored. GameFinished saves unlock progress and shows the result panel, after which GoLevels,
 * RestartLevel or NextLevel change scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A class to manage the levels' general logics like collecting coins and killing enemies.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// How this level will work.
	/// </summary>
	public enum Mode
	{
		Collect,
		KillPeople
	}

	/// <summary>
	/// Chosen per level in SetStats; it decides whether coins or kills drive the win and which
	/// sliders Awake shows.
	/// </summary>
	public Mode mode;

	#region MANAGER
	/// <summary>
	/// Kill target for KillPeople levels; SetPeopleSlider wins when the kill count reaches exactly
	/// this value.
	/// </summary>
	[Header("MANAGER"),Range(0.0f,100.0f)] public int enemyToKill;
	/// <summary>
	/// Time limit in seconds for KillPeople levels, counted down by SetTimer in 0.2 second steps.
	/// </summary>
	[Range(50.0f,250.0f)] public int killTime;
	/// <summary>
	/// Health lost per second; Update subtracts it scaled by Time.deltaTime, so 0.01 empties a
	/// slider at 1 in 100 seconds.
	/// </summary>
	[Range(0.01f,0.05f),Space(5)] public float healthTimer;
	
	/// <summary>
	/// Cap on the enemies counted in activeEnemy; Update only accumulates spawn time while below
	/// it.
	/// </summary>
	[Range(0.0f,50.0f)] public int maximumEnemyAlive;
	/// <summary>
	/// Number of enemies created at once in Awake, independent of timeBetweenSpawns.
	/// </summary>
	[Range(0.0f,20.0f),Space(5)] public int firstEnemyCount = 5;
	[Range(0.0f,10.0f)] public float timeBetweenSpawns = 5.0f;

	private int killedEnemy = 0;
	/// <summary>
	/// Incremented in CreateEnemy and decremented in KilledEnemy, so it tracks spawned minus killed
	/// enemies for the spawn cap.
	/// </summary>
	private int activeEnemy = 0;
	/// <summary>
	/// Seconds accumulated toward the next spawn; reset to zero after each spawn.
	/// </summary>
	private float spawnTime;
	#endregion

	#region SLIDERS
	[Header("SLIDERS"), Space(5)] public Slider healthSlider;
	public Slider coinSlider;
	public Slider peopleSlider;
	public Slider timeSlider;

	/// <summary>
	/// Counted in Awake from active objects tagged Collect, after SetLevel has enabled this level's
	/// coins.
	/// </summary>
	private int totalCoin = 0;
	private int collectedCoin = 0;
	#endregion

	#region HUD OBJECTS
	[Header("HUD OBJECTS"), Space(5)] public GameObject pausedPanel;
	public GameObject completedPanel;
	public GameObject stars;
	public GameObject[] moreNext;
	public Text completeText;
	public Text missionText;
	public Button attack1Button;
	public Button attack2Button;
	
	/// <summary>
	/// Toggled by SetPaused; it drives the pause panel and the time scale.
	/// </summary>
	private bool paused = false;
	/// <summary>
	/// Set once by GameFinished; it stops Update and blocks any second result.
	/// </summary>
	private bool gameFinished;
	#endregion

	#region SOUND
	[Header("SOUND"), Space(5)] public AudioClip collectSound;
	public AudioClip bloodSound;
	private AudioSource sounder;
	#endregion

	#region PREFABS
	[Header("PREFABS"), Space(5)] public GameObject blood;
	public GameObject enemy;
	private Transform[] paths;

	/// <summary>
	/// Enemies and blood effects are reused: deactivated objects are handed out again before new
	/// ones are instantiated.
	/// </summary>
	private List<GameObject> enemyPool = new List<GameObject>();
	private List<GameObject> bloodPool = new List<GameObject>();
	/// <summary>
	/// Raises each blood effect two units above the reported death position.
	/// </summary>
	private Vector3 bloodOffset = new Vector3(0.0f,2.0f,0.0f); 
	#endregion

	#region PLAYER
	private int currentLevel;
	private GameObject playerObject;
	private GamePositions positions;
	private Transform playerTransform;
	/// <summary>
	/// Fall threshold on the y axis; the player dies when below it.
	/// </summary>
	private float respawnPos = 0.0f;
	#endregion
	
	/// <summary>
	/// Reads the saved level number and applies its settings. Levels 1, 4, 7 and 10 use village
	/// positions, 2, 5, 8 and 11 desert ones, and 3, 6, 9 and 12 rocks ones. Collect levels pass a
	/// coin count and no kill target; KillPeople levels do the reverse. A number outside 1 to 12
	/// matches no case, so the inspector values and the player's pose stay unchanged.
	/// </summary>
	void SetLevel()
	{
		currentLevel = PlayerPrefs.GetInt("EvilWatcherLast");

		switch(currentLevel)
		{			
			case 1: SetStats(Mode.Collect,0,50,0.01f,20,30,5.0f,3,positions.VillagePos(0),positions.VillageDir(0));
			break;
			case 4: SetStats(Mode.KillPeople,15,170,0.02f,15,35,3.0f,0,positions.VillagePos(6),positions.VillageDir(6));
			break;
			case 7: SetStats(Mode.Collect,0,50,0.03f,15,20,5.0f,9,positions.VillagePos(4),positions.VillageDir(4));
			break;
			case 10: SetStats(Mode.KillPeople,30,190,0.03f,10,30,5.0f,0,positions.VillagePos(3),positions.VillageDir(3));
			break;
			case 2: SetStats(Mode.KillPeople,10,150,0.01f,10,25,4.0f,0,positions.DesertPos(1),positions.DesertDir(1));
			break;
			case 5: SetStats(Mode.Collect,0,50,0.02f,15,25,9.0f,7,positions.DesertPos(2),positions.DesertDir(2));
			break;
			case 8: SetStats(Mode.KillPeople,25,170,0.03f,5,30,3.0f,0,positions.DesertPos(3),positions.DesertDir(3));
			break;
			case 11: SetStats(Mode.Collect,0,50,0.04f,10,20,8.0f,13,positions.DesertPos(5),positions.DesertDir(5));
			break;
			case 3: SetStats(Mode.Collect,0,50,0.01f,15,25,7.0f,5,positions.RocksPos(4),positions.RocksDir(4));
			break;
			case 6: SetStats(Mode.KillPeople,20,180,0.02f,10,20,5.0f,0,positions.RocksPos(2),positions.RocksDir(2));
			break;
			case 9: SetStats(Mode.Collect,0,50,0.03f,10,20,9.0f,11,positions.RocksPos(0),positions.RocksDir(0));
			break;
			case 12: SetStats(Mode.KillPeople,35,200,0.04f,15,25,4.0f,0,positions.RocksPos(1),positions.RocksDir(1));
			break;
		}		
	}

	/// <summary>
	/// Copies the level values into the fields that Update and the HUD read, places the player and
	/// turns it to the given yaw, and enables CoinCount random coins only in Collect mode.
	/// </summary>
	void SetStats(Mode mod,int EnemyToKill,int KillTime,float HealthTimer,int FirstEnemyCount,int MaximumEnemyAlive,float TimeBetweenSpawns,int CoinCount,Vector3 pos,float transformY)
	{
		mode = mod;
		enemyToKill = EnemyToKill;
		killTime = KillTime;
		healthTimer = HealthTimer;
		firstEnemyCount = FirstEnemyCount;
		maximumEnemyAlive = MaximumEnemyAlive;
		timeBetweenSpawns = TimeBetweenSpawns;
		
		playerObject.transform.position = pos;
		playerObject.transform.eulerAngles = new Vector3(0,transformY,0);
		
		if(mod == Mode.Collect)positions.EnableCoins(CoinCount);

		// Detaches the main camera from its parent, so it no longer follows that parent's
		// transform.
		Camera.main.transform.parent = null;
	}

	void Awake()
	{
		// Time.timeScale survives scene loads, so a level restarted or left from the pause menu at
		// 0 would otherwise stay frozen.
		Time.timeScale = 1.0f;
		
		playerObject = GameObject.FindWithTag("Player");
		playerTransform = playerObject.transform;
		// Computed once from the name of the Respawn-tagged object; see RespawnPos.
		respawnPos = RespawnPos();

		attack1Button.onClick.AddListener(playerObject.GetComponent<Player>().Attack1);
		attack2Button.onClick.AddListener(playerObject.GetComponent<Player>().Attack2);
		
		sounder = GetComponent<AudioSource>();
		positions = GetComponent<GamePositions>();

		// Must run after positions and playerObject are set, since SetStats uses both. It must also
		// run before the mode branch below, which reads the mode it sets.
		SetLevel();
					
		if(mode == Mode.Collect)
		{
			// FindGameObjectsWithTag returns only active objects, so this counts the coins
			// SetLevel just enabled, not inactive spares.
			totalCoin = GameObject.FindGameObjectsWithTag("Collect").Length;
			
			// Called with zero collected, which sets the coin slider to empty.
			SetCoinSlider();

			missionText.text = "FIND <color=#ffff00ff>"+totalCoin+" COINS</color> TO UNLOCK NEW LEVEL!\nKILL <color=#ff0000ff>PEOPLE</color> TO STAY ALIVE!";
		}
		else if(mode == Mode.KillPeople)
		{
			peopleSlider.gameObject.SetActive(true);
			timeSlider.gameObject.SetActive(true);
			
			missionText.text = "KILL <color=#ff0000ff>"+enemyToKill+" PEOPLE</color> IN <color=#ffff00ff>"+killTime+"</color> SECONDS!";

			// Started by name so that GameFinished can stop it with StopCoroutine using the same
			// name.
			StartCoroutine("SetTimer");

			SetPeopleSlider();
		}

		// Hides the mission banner after 4 seconds of scaled time.
		Invoke("DisableMissionText",4.0f);
		
		// Spawn points are every object tagged Path; they must be gathered before the first
		// CreateEnemy call below, which indexes this array.
		GameObject[] p = GameObject.FindGameObjectsWithTag("Path");
		paths = new Transform[p.Length];
		
		for(int i = 0; i < p.Length; i++)
		{			
			paths[i] = p[i].transform;
		}
		
		for(int i = 0; i < firstEnemyCount; i++)
		{
			CreateEnemy();
		}
	}

	void Update()
	{
		// Once a result exists, nothing more spawns, drains or pauses here.
		if(gameFinished)return;

		// Spawn time only accumulates while below the cap. Example: with timeBetweenSpawns at 5,
		// an enemy appears on the first frame past 5 seconds and the counter restarts at zero.
		if(maximumEnemyAlive > activeEnemy)
		{
			spawnTime += Time.deltaTime;
			
			if(spawnTime > timeBetweenSpawns)
			{
				CreateEnemy(); 
				spawnTime = 0.0f;
			}	
		}
		
		// While paused, Update still runs but Time.deltaTime is 0, so health drain and spawn
		// timing freeze.
		healthSlider.value -= healthTimer * Time.deltaTime;

		// Death comes either from an empty health slider or from falling below the area's fall
		// threshold.
		if(healthSlider.value <= 0.0f || playerTransform.position.y < respawnPos)
		{
			GameFinished(false,"DEAD!");
		}
			
		if(Input.GetKeyDown(KeyCode.Escape)){
		
			SetPaused();
		}
	}

	/// <summary>
	/// Drives the KillPeople time slider from full to empty. Example: killTime 150 gives
	/// tempTimerValue 749, and i runs from 748 down to 0. That makes 749 waits of 0.2 seconds, or
	/// 149.8 seconds after the initial 2 seconds, with the slider falling from 748/749 to 0.
	/// Reaching the end loses, unless GameFinished stopped this coroutine first.
	/// </summary>
	IEnumerator SetTimer()
	{	
		yield return new WaitForSeconds(2.0f); //to wait mission text to be disappear.

		int tempTimerValue = killTime * 5 -1;

		for(int i = tempTimerValue - 1; i > -1;i--)
		{
			yield return new WaitForSeconds(0.2f);

			timeSlider.value = (float)i / tempTimerValue;
		}

		//loses.
		GameFinished(false,"TIME'S UP!");
	}

	/// <summary>
	/// Toggles pause; a time scale of 0 also halts coroutines waiting on WaitForSeconds and pending
	/// Invoke calls.
	/// </summary>
	public void SetPaused()
	{
		paused = !paused;
		
		pausedPanel.SetActive(paused);
		
		Time.timeScale = paused ? 0 : 1;
	}
	
	/// <summary>
	/// Ends the level once. On a win it shows the stars and stops the KillPeople timer. It unlocks
	/// the next level only when this level is the highest unlocked one: with the lock at 3, winning
	/// level 3 saves 4, while replaying level 2 leaves 3. The first moreNext object shows on a win,
	/// the second on a loss, and the completed panel follows 3 seconds later.
	/// </summary>
	void GameFinished(bool win,string text)
	{
		if(gameFinished)return;
		gameFinished = true;
		
		//disable both players action and collision components.
		playerObject.GetComponent<Player>().GameFinished(win);
		
		completeText.text = text;
		
		if(win)
		{
			stars.SetActive(true);
			
			int lock_ = PlayerPrefs.GetInt("EvilWatcherLock");

			if(lock_ == currentLevel)
			{
				PlayerPrefs.SetInt("EvilWatcherLock",lock_ + 1);
			}

			if(mode == Mode.KillPeople)StopCoroutine("SetTimer");
		}
		
		moreNext[win ? 0 : 1].SetActive(true);
		Invoke("SetScreen",3.0f);
	}
	
	void SetScreen()
	{
		completedPanel.SetActive(true);
	}
	
	/// <summary>
	/// Counts the enemy as active before placing it, so the spawn cap includes it. Random.Range
	/// with ints excludes the upper bound, so the path index covers every Path object and the
	/// offset runs from -2 to 1 on x and z.
	/// </summary>
	public void CreateEnemy()
	{
		activeEnemy++;
		
		GameObject g = GetPooledEnemy();

		int path = Random.Range(0,paths.Length);
		Vector3 offset = new Vector3(Random.Range(-2,2),0,Random.Range(-2,2));
		g.transform.position = paths[path].position + offset;
		g.SetActive(true);
	}

	/// <summary>
	/// Returns the first pooled enemy that is inactive in the hierarchy, otherwise instantiates and
	/// keeps a new one, so the pool grows to the largest number alive at once.
	/// </summary>
	GameObject GetPooledEnemy()
	{
		for(int i = 0; i < enemyPool.Count; i++)
		{
			if(!enemyPool[i].activeInHierarchy)
			{
				return enemyPool[i];
			}
		}

		GameObject g = Instantiate(enemy) as GameObject;
		enemyPool.Add(g);

		return g;
	}
	
	/// <summary>
	/// Same reuse scheme as GetPooledEnemy, applied to blood effects.
	/// </summary>
	GameObject GetPooledBlood()
	{
		for(int i = 0; i < bloodPool.Count; i++)
		{
			if(!bloodPool[i].activeInHierarchy)
			{
				return bloodPool[i];
			}
		}
		
		GameObject g = Instantiate(blood) as GameObject;
		bloodPool.Add(g);
		
		return g;
	}

	/// <summary>
	/// The pickup sound plays in every mode, but coins only count toward a win in Collect mode.
	/// </summary>
	public void CollectCoin()
	{
		sounder.PlayOneShot(collectSound);
		
		if(mode == Mode.Collect)
		{
			collectedCoin++;
			
			SetCoinSlider();
		}
	}
	
	void SetCoinSlider()
	{
		// Fraction collected: 3 of 12 coins gives 0.25. Equality with the total ends the level as
		// a win.
		coinSlider.value = (float)collectedCoin / totalCoin;

		if(collectedCoin == totalCoin)
		{
			//finish the game.	
			GameFinished(true,"COMPLETE!");
		}
	}
	
	/// <param name="pos">Position.</param>
	public void KilledEnemy(Vector3 pos)
	{
		// Each kill plays the blood sound, places a pooled blood effect, frees a spawn slot and
		// refills health to 1 in either mode; only KillPeople levels count it toward the target.
		sounder.PlayOneShot(bloodSound);
		
		GameObject g = GetPooledBlood();
		g.transform.position = pos + bloodOffset;
		
		g.SetActive(true);
		
		activeEnemy--;
		
		healthSlider.value = 1;
		
		if(mode == Mode.KillPeople)
		{
			killedEnemy++;
			SetPeopleSlider();
		}
	}

	void SetPeopleSlider()
	{
		// Example: 5 of 20 kills gives 0.25, and reaching the exact target wins.
		peopleSlider.value = (float)killedEnemy / enemyToKill;

		if(killedEnemy == enemyToKill)
		{
			//finish the game.	
			GameFinished(true,"COMPLETE!");
		}
	}

	/// <summary>
	/// Goes to levels menu.
	/// </summary>
	public void GoLevels()
	{
		sounder.Play();
		Application.LoadLevel("1Levels");
	}
	
	/// <summary>
	/// Restarts current level.
	/// </summary>
	public void RestartLevel()
	{
		sounder.Play();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void NextLevel()
	{
		sounder.Play();
		
		// Level 12 is the last; finishing it returns to the main menu without saving a new level
		// number.
		if(currentLevel == 12)
		{
			Application.LoadLevel("0Main");

			return;
		}

		// Saves the next level number, which SetLevel reads in the next scene.
		PlayerPrefs.SetInt("EvilWatcherLast",currentLevel + 1);

		int current = Application.loadedLevel;
		
		// Advances the build index by one, wrapping from 4 back to 2, so play rotates among build
		// indices 2, 3 and 4.
		Application.LoadLevel(current == 4 ? 2 : current + 1);
	}

	void DisableMissionText()
	{
		missionText.gameObject.SetActive(false);
	}

	public void MoreGames()
	{
		// Random.Range(0,33) yields 0 to 32, so one of the 33 cases below opens a store search at
		// random.
		switch(Random.Range(0,33))
		{
		case 0: Application.OpenURL("market://search?q=ixrono,demon,simulator,3D"); break;
		case 1: Application.OpenURL("market://search?q=ixrono,evil,watcher,simulation,3D"); break;
		case 2: Application.OpenURL("market://search?q=ixrono,golem,simulator,3D"); break;
		case 3: Application.OpenURL("market://search?q=ixrono,oak,tree,simulation,3D"); break;
		case 4: Application.OpenURL("market://search?q=ixrono,spider,simulator,3D"); break;
		case 5: Application.OpenURL("market://search?q=ixrono,giant,rat,simulation,3D"); break;
		case 6: Application.OpenURL("market://search?q=ixrono,giant,viper,simulator,3D"); break;
		case 7: Application.OpenURL("market://search?q=ixrono,dire,wolf,simulation,3D"); break;
		case 8: Application.OpenURL("market://search?q=ixrono,dragonide,simulator,3D"); break;
		case 9: Application.OpenURL("market://search?q=ixrono,hydra,simulation,3D"); break;
		case 10: Application.OpenURL("market://search?q=ixrono,lizard,warrior,simulator,3D"); break;
		case 11: Application.OpenURL("market://search?q=ixrono,mountain,dragon,simulation,3D"); break;
		case 12: Application.OpenURL("market://search?q=ixrono,wyvern,simulator,3D"); break;
		case 13: Application.OpenURL("market://search?q=ixrono,ghoul,simulation,3D"); break;
		case 14: Application.OpenURL("market://search?q=ixrono,mummy,simulator,3D"); break;
		case 15: Application.OpenURL("market://search?q=ixrono,skeleton,knight,simulation,3D"); break;
		case 16: Application.OpenURL("market://search?q=ixrono,undead,simulator,3D"); break;
		case 17: Application.OpenURL("market://search?q=ixrono,vampire,simulation,3D"); break;
		case 18: Application.OpenURL("market://search?q=ixrono,cyclop,simulator,3D"); break;
		case 19: Application.OpenURL("market://search?q=ixrono,goblin,simulation,3D"); break;
		case 20: Application.OpenURL("market://search?q=ixrono,kobold,simulator,3D"); break;
		case 21: Application.OpenURL("market://search?q=ixrono,ogre,simulation,3D"); break;
		case 22: Application.OpenURL("market://search?q=ixrono,brutal,orc,simulator,3D"); break;
		case 23: Application.OpenURL("market://search?q=ixrono,troll,simulation,3D"); break;
		case 24: Application.OpenURL("market://search?q=ixrono,worm,simulator,3D"); break;
		case 25: Application.OpenURL("market://search?q=ixrono,raptor,dino,simulation,3D"); break;
		case 26: Application.OpenURL("market://search?q=ixrono,raptor,queen,simulator,3D"); break;
		case 27: Application.OpenURL("market://search?q=ixrono,tripod,monster,simulation,3D"); break;
		case 28: Application.OpenURL("market://search?q=ixrono,chimera,simulator,3D"); break;
		case 29: Application.OpenURL("market://search?q=ixrono,griffon,simulation,3D"); break;
		case 30: Application.OpenURL("market://search?q=ixrono,harpy,simulator,3D"); break;
		case 31: Application.OpenURL("market://search?q=ixrono,manticore,simulation,3D"); break;
		case 32: Application.OpenURL("market://search?q=ixrono,werewolf,simulator,3D"); break;
		}
	}

	/// <summary>
	/// Maps the name of the first object tagged Respawn to a fall threshold; unknown names fall
	/// back to -10.
	/// </summary>
	float RespawnPos()
	{
		GameObject g = GameObject.FindGameObjectWithTag("Respawn");

		switch(g.transform.name)
		{
			case "Apocal": return 0;
			case "Cave": return -25;
			case "Village": return 0;
			default: return -10;
		}
	}
}
