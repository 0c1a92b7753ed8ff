/*
 * Behavior-tree action with no logic of its own: Start and Stop only call the base class and
 * Execute always reports SUCCESS.
 */
using UnityEngine;
using UnityEngine.UI;

using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;

[RAINAction]
public class DetectSound : RAINAction
{
	public DetectSound()
	{
	}
	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
		return RAINAction.ActionResult.SUCCESS;
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
