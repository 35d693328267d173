/*
 * Moves the player relative to the third-person camera and plays attacks. Update reads and
 * normalizes the stick axes, then turns and moves the CharacterController, while LateUpdate feeds
 * the mouse axes into the TPCamera angles. Attack sets an animator trigger and clears canAttack,
 * which SetCanAttack restores on entering its animator state; hand colliders are toggled by
 * EnableLeftHand and EnableRightHand. GameManager calls GameFinished here to stop everything.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Movement and attacking for a person gameObject. Attacking is by animation events. Animation events calls the enable left-right hand and set the canAttack bool.
/// </summary>
public class Player : MonoBehaviour
{
	#region STATS
	[Range(3.0f,10.0f),Header("STATS")] public float moveSpeed;
	private float speed;
	private Quaternion _rotation;
	public SphereCollider leftHand;
	public SphereCollider rightHand;
	private float rotationSpeed = 8.0f;
	[HideInInspector] public bool sprinting;
	[HideInInspector] public bool canAttack = true;
	#endregion

	#region SOUNDS
	[Header("SOUNDS"), Space(5)] public AudioClip[] attackSounds;
	public AudioClip dieSound;
	#endregion

	private GameManager manager;
	private Animator anim;
	private CharacterController controller;
	private AudioSource sounder;

	private Vector2 input;

	private TPCamera tpCamera;

	void Start()
	{		
		manager = GameObject.Find("Manager").GetComponent<GameManager>();
		sounder = GetComponent<AudioSource>();
		controller = GetComponent<CharacterController>();
		anim = GetComponent<Animator>();
		tpCamera = Camera.main.GetComponent<TPCamera>();
	}

    void LateUpdate()
    {
        // Read the user input
        tpCamera.mouseX += CrossPlatformInputManager.GetAxis("Mouse X") * tpCamera.MouseSensitivity;
		tpCamera.mouseY -= CrossPlatformInputManager.GetAxis("Mouse Y") * tpCamera.MouseSensitivity;
        
		// Each angle is wrapped into -360 to 360 and then clamped to the camera's limits.
		tpCamera.mouseY = ClampAngle(tpCamera.mouseY, tpCamera.Y_MinLimit, tpCamera.Y_MaxLimit);
		tpCamera.mouseX = ClampAngle(tpCamera.mouseX, tpCamera.X_MinLimit, tpCamera.X_MaxLimit);
    }
    
	void Update()
	{
		ControllerInput();
		
		ControlLocomotion();
	}
	
	void ControllerInput()
	{
		input = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"),CrossPlatformInputManager.GetAxis("Vertical"));
		input.Normalize();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Collect")
		{
			other.gameObject.SetActive(false);
			
			manager.CollectCoin();
		}
	}

	void ControlLocomotion()
	{
		// Example: a normalized diagonal of (0.707, 0.707) sums to 1.414 and is clamped to 1;
		// sprinting then gives 1.5, which scales both movement and the animator's Speed.
		speed = Mathf.Abs(input.x) + Mathf.Abs(input.y);
		speed = Mathf.Clamp(speed, 0f, 1f);

		if(input != Vector2.zero)
		{
			if(sprinting) speed += 0.5f;
				
			_rotation = Quaternion.LookRotation(targetDirection, Vector3.up);
				
			var dir = targetDirection.normalized;
			_rotation = Quaternion.LookRotation(dir);
			transform.rotation = Quaternion.Slerp(transform.rotation,_rotation,rotationSpeed * Time.deltaTime);

			controller.Move(transform.forward * (speed * moveSpeed * Time.deltaTime));
		}
		
		//gravity.
		if(!controller.isGrounded)
		{
			// Pushes one unit down per frame until the controller reports that it is grounded.
			controller.Move(Vector3.down);
		}
		
		anim.SetFloat("Speed",speed);
	}
	
	public void Attack1()
	{
		Attack(0);
	}
	
	public void Attack2()
	{
		Attack(1);
	}
	
	public void Attack(int skill)
	{
		if(!canAttack)return;
		
		anim.SetTrigger("Attack"+skill);
		
		canAttack = false;
		
		sounder.PlayOneShot(attackSounds[skill]);
	}

	Vector3 targetDirection
	{
		get
		{
			var forward = tpCamera.transform.TransformDirection(Vector3.forward);
			// Flattening forward keeps movement horizontal whatever the camera pitch.
			forward.y = 0;
			
			var right = tpCamera.transform.TransformDirection(Vector3.right);
			var targetDirection = input.x * right + input.y * forward;
		
			return targetDirection;
		}
	}

	float ClampAngle(float angle, float min, float max)
	{
		do
		{
			if(angle < -360)angle += 360;
		
			if(angle > 360)angle -= 360;
		
		} while (angle < -360 || angle > 360);
		
		return Mathf.Clamp (angle, min, max);
	}
	
	void EnableLeftHand(int i)
	{
		// The int argument lets an animation event drive it: 1 enables the collider, and any other
		// value disables it.
		leftHand.enabled = i == 1;
	}
	
	void EnableRightHand(int i)
	{
		rightHand.enabled = i == 1;
	}
	
	public void GameFinished(bool win)
	{
		if(!win)
		{
			anim.SetTrigger("Die");
			sounder.PlayOneShot(dieSound);
		}

		// Disabling the controller and this component stops movement, input reading and camera
		// updates.
		controller.enabled = false;
		enabled = false;
	}
}
