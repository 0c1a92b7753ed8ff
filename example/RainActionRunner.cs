// Plays the RAIN behaviour tree's part for the rig it sits on, as far as typed input asks:
// "send PATH Run ActionName" starts that action on the rig's AI, executes it each frame while it
// is running, then stops it. Its detect node, when given an item, writes the Player into that
// working-memory item each frame while the player is within detectRange of the AI's body, else null.
using RAIN.Action;
using RAIN.Core;
using UnityEngine;

public class RainActionRunner : MonoBehaviour
{
	RAINAction _action;
	public string detectItem;
	public float detectRange;

	void Run(string name)
	{
		System.Type type = typeof(AIEnemyBehaviour).Assembly.GetType(name);
		if (type == null || !typeof(RAINAction).IsAssignableFrom(type))
		{
			Debug.LogError("no action " + name);
			return;
		}
		_action = (RAINAction)System.Activator.CreateInstance(type);
		_action.Start(GetComponent<AIRig>().AI);
	}

	void Update()
	{
		AI ai = GetComponent<AIRig>().AI;
		if (!string.IsNullOrEmpty(detectItem))
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			ai.WorkingMemory.SetItem<Object>(detectItem, Vector3.Distance(player.transform.position, ai.Kinematic.Position) <= detectRange ? player : null);
		}
		if (_action != null && _action.Execute(ai) != RAINAction.ActionResult.RUNNING)
		{
			_action.Stop(ai);
			_action = null;
		}
	}
}
