/*
 * A hidden trigger volume that, while the player is inside, stops the player from uncrouching and
 * tells the enemy AI, through its working memory, that the player is in the box and where they
 * entered.
 */
using UnityEngine;

public class CrouchingBoxScript : MonoBehaviour {

	PlayerMotor _playerMotor;

	RAIN.Core.AIRig _enemyAIRig;

	void Awake()
	{
		_playerMotor = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMotor>();
		// The enemy rig is found by exact object name, so that object must already exist when this
		// Awake runs.
		_enemyAIRig = GameObject.Find("Enemy(RAIN)").GetComponentInChildren<RAIN.Core.AIRig>();

		if(GetComponent<Renderer>() != null)
		GetComponent<Renderer>().enabled = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			_playerMotor.playerMotorCrouching.canUncrouch = false;
			_enemyAIRig.AI.WorkingMemory.SetItem("playerInCrouchingBox", true);
			_enemyAIRig.AI.WorkingMemory.SetItem("playerCrouchingBoxEnterPos", other.transform.position); 
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			_playerMotor.playerMotorCrouching.canUncrouch = true;
			_enemyAIRig.AI.WorkingMemory.SetItem("playerInCrouchingBox", false);
			// The entry position is reset to zero so the AI memory no longer holds the old point.
			_enemyAIRig.AI.WorkingMemory.SetItem("playerCrouchingBoxEnterPos", Vector3.zero);
		}
	}
}
