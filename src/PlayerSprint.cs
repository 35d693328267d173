using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A simple script to inform player when the player is requesting sprint action.
/// </summary>
public class PlayerSprint : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	private Player playerScript;

	void Awake()
	{
		playerScript = GameObject.FindWithTag("Player").GetComponent<Player>();
	}

	/// <summary>
	/// Sprint lasts only while the pointer is over this UI element.
	/// </summary>
	public void OnPointerEnter(PointerEventData data)
	{
		playerScript.sprinting = true;
	}

	public void OnPointerExit(PointerEventData data)
	{
		playerScript.sprinting = false;
	}
}
