using UnityEngine;

/// <summary>
/// A person. A strike of the player's hand kills it, and the inactive object is free for
/// GameManager's pool again.
/// </summary>
public class Enemy : MonoBehaviour
{
	private GameManager manager;

	void Start()
	{
		manager = GameObject.Find("Manager").GetComponent<GameManager>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.isTrigger && other.tag == "Player")
		{
			manager.KilledEnemy(transform.position);
			gameObject.SetActive(false);
		}
	}
}
