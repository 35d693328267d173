using UnityEngine;

/// <summary>
/// The third person camera. Player writes the look angles, and this turns to them and keeps behind
/// and above the player.
/// </summary>
public class TPCamera : MonoBehaviour
{
	public float MouseSensitivity = 2.0f;
	public float X_MinLimit = -360.0f;
	public float X_MaxLimit = 360.0f;
	public float Y_MinLimit = -40.0f;
	public float Y_MaxLimit = 80.0f;
	public float distance = 6.0f;
	public float height = 2.0f;

	[HideInInspector] public float mouseX;
	[HideInInspector] public float mouseY;

	private Transform target;

	void Start()
	{
		target = GameObject.FindWithTag("Player").transform;
	}

	/// <summary>
	/// Pitch is mouseY and yaw mouseX.
	/// </summary>
	void LateUpdate()
	{
		transform.rotation = Quaternion.Euler(mouseY, mouseX, 0);
		transform.position = target.position + Vector3.up * height - transform.forward * distance;
	}
}
