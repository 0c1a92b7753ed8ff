// Plays the RAIN behaviour tree's part for the rig it sits on, as far as typed input asks:
// "send PATH Run ActionName" starts that action on the rig's AI, executes it each frame while it
// is running, then stops it. It does nothing until sent.
using RAIN.Action;
using RAIN.Core;
using UnityEngine;

public class RainActionRunner : MonoBehaviour
{
	RAINAction _action;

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
		if (_action != null && _action.Execute(GetComponent<AIRig>().AI) != RAINAction.ActionResult.RUNNING)
		{
			_action.Stop(GetComponent<AIRig>().AI);
			_action = null;
		}
	}
}
