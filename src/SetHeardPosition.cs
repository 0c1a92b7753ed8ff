/*
 * Behavior-tree action without its own Execute. It only holds the Player-tagged object, found when
 * the instance is constructed.
 */
using UnityEngine;
using UnityEngine.UI;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Representation;
using HutongGames.PlayMaker;

[RAINAction]
public class SetHeardPosition : RAINAction
{
	GameObject go = GameObject.FindGameObjectWithTag("Player");

	public SetHeardPosition()
	{
	}
	
	public override void Start(RAIN.Core.AI ai)
	{

		base.Start(ai);
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}	
}
