/*
 * Behavior-tree action that reports RUNNING until frame time summed in Execute exceeds a limit,
 * then reports SUCCESS and clears its state.
 */
using UnityEngine;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;

[RAINAction]
public class CustomTimer : RAINAction
{
	public float _maxTime;
	
	public float _time;
	public Expression maxTime = new Expression();
	
	public CustomTimer()
	{
		
	}

	public override void Start(RAIN.Core.AI ai)
	{
		// The expression is read only while the limit is zero, and Execute zeroes it on success,
		// so each later Start reloads it.
		if (maxTime != null && maxTime.IsValid && _maxTime == 0.0f)
		{
			_maxTime = maxTime.Evaluate<float>(0.0f, ai.WorkingMemory);
			Debug.Log(_maxTime);
		}
		
		base.Start(ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{		
		_time += Time.deltaTime;

		// This test is strict: a limit of 2 with 0.5 s frames succeeds on the fifth call, at 2.5.
		if(_time > _maxTime)
		{
		
			_time = 0.0f;
			_maxTime = 0.0f;
			return ActionResult.SUCCESS;
		}

		return ActionResult.RUNNING;
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);	
	}
}
