/*
 * Runs the level-select screen: it locks or unlocks the twelve level buttons from the saved unlock
 * count, shows one of two area pages, and loads the scene for a chosen level after saving its
 * number for GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour 
{
	private int levelLock;

	public RectTransform border;
	
	private int activeArea;
	
	public GameObject[] areas;
	public Button[] levelButtons;
	public GameObject[] levelTexts;
	public GameObject[] locks;

	private AudioSource sounder;

	void Start()
	{
     	Time.timeScale = 1.0f;
	
		levelLock = PlayerPrefs.GetInt("EvilWatcherLock");

		for(int i = 0; i < 12; i++)
		{
			// Level i+1 is locked when it is above the unlock count; with a count of 4, buttons 0
			// to 3 stay usable.
			if(levelLock < i + 1)
			{		
				levelButtons[i].interactable = false;
				locks[i].SetActive(true);
			}
			else
			{
				levelTexts[i].SetActive(true);
			}
		}
		
		// More than six unlocked levels opens the screen on the second page.
		if(levelLock > 6)
		{
			SetAreaLast(1);
		}
		else
		{
			SetAreaLast(0);
		}

		sounder = GetComponent<AudioSource>();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("0Main");
	}
	
	public void SetArea(int i)
	{
		if(i == activeArea)return;

		sounder.Play();
		SetAreaLast(i);
	}
	
	void SetAreaLast(int i)
	{	
		border.anchoredPosition = new Vector2(i == 0 ? -200 : 200,75);
		
		areas[activeArea].SetActive(false);
		areas[i].SetActive(true);
		activeArea = i;
	}
	
	public void GoLevel(int i)
	{
		sounder.Play();
		PlayerPrefs.SetInt("EvilWatcherLast",i);

		int level = 1;

		if(i == 2 || i == 5 || i == 8 || i == 11)level = 2;
		else if(i == 3 || i == 6 || i == 9 || i == 12)level = 3;
	
		Application.LoadLevel("Level"+level);
	}
}
