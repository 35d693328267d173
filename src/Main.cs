/*
 * Runs the main menu. On first launch it saves an unlock count of 1 and a last level of 0. It
 * keeps the mute icon in step with the global volume and offers scene, quit and store actions.
 */
using UnityEngine;

public class Main : MonoBehaviour 
{
	private AudioSource sounder;
	public GameObject soundX;

	void Start()
	{
		if(!PlayerPrefs.HasKey("EvilWatcherLock"))
		{
			PlayerPrefs.SetInt("EvilWatcherLock",1);
			PlayerPrefs.SetInt("EvilWatcherLast",0);
		}
		
		sounder = GetComponent<AudioSource>();

		SetSoundIcon();

        int lock_ = PlayerPrefs.GetInt("EvilWatcherLock");

        if (lock_ > 1)
        {
            GameObject g = GameObject.Find("Ads");
            g.GetComponent<Ads>().Show();
        }
	}

	public void GoLevels()
	{
		sounder.Play();
		Application.LoadLevel("1Levels");
	}
	
	public void ExitGame()
	{
		Application.Quit();
	}
	
	public void MoreGames()
	{
		Application.OpenURL("market://search?q=pub:ixrono");
	}
	
	public void ChangeSound()
	{
		// Toggles between muted and full volume.
		AudioListener.volume = AudioListener.volume == 0 ? 1 : 0;
		
		SetSoundIcon();
	}
	
	void SetSoundIcon()
	{
		soundX.SetActive(AudioListener.volume == 0);
	}
}
