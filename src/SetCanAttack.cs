using UnityEngine;

/// <summary>
/// This is a script for enabling the player attack after the last attack animation is over.
/// </summary>
public class SetCanAttack : StateMachineBehaviour 
{
	private Player player;
	
	void Awake()
	{
		player = FindObjectOfType<Player>();
	}

	/// <summary>
	/// Re-enables attacking whenever the animator enters the state this behaviour is attached to.
	/// </summary>
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		player.canAttack = true;
    }
}
