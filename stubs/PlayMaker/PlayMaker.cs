// Stand-in for the PlayMaker state-machine plug-in's called surface: the state machine's owner,
// the action base class, the variables the actions read and the editor attributes.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		public GameObject Owner;
		public Fsm(GameObject owner) { Owner = owner; }

		/// <summary>The object the owner-default names, or the owner when it names none.</summary>
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null)
				return null;
			return ownerDefault.GameObject == null ? Owner : ownerDefault.GameObject;
		}
	}

	public class FsmOwnerDefault
	{
		public GameObject GameObject;
	}

	public class FsmString
	{
		public string Value;
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
	}

	public class FsmBool
	{
		public bool Value;
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm;
		public bool Finished { get; private set; }
		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public void Finish() { Finished = true; }
	}

	public enum ActionCategory { Animation }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : System.Attribute { public ActionCategoryAttribute(ActionCategory category) { } }
	public sealed class TooltipAttribute : System.Attribute { public TooltipAttribute(string text) { } }
	public sealed class RequiredFieldAttribute : System.Attribute { }
	public sealed class CheckForComponentAttribute : System.Attribute { public CheckForComponentAttribute(System.Type type) { } }
}
