/*
 * PlayMaker state action that, on entering its state, limits a named clip on the target's
 * Animation component to one transform path and, optionally, its children. It then finishes at
 * once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Animation)]
	[Tooltip("Play an animation on a subset of the hierarchy. E.g., A waving animation on the upper body.")]
	public class AddMixingTransform : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Animation))]
		[Tooltip("The GameObject playing the animation.")]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[Tooltip("The name of the animation to mix. NOTE: The animation should already be added to the Animation Component on the GameObject.")]
		public FsmString animationName;
		
		[RequiredField]
		[Tooltip("The mixing transform. E.g., root/upper_body/left_shoulder")]
		public FsmString transform;

		[Tooltip("If recursive is true all children of the mix transform will also be animated.")]
		public FsmBool recursive;

		public override void Reset()
		{
			// Defaults: the owner object, empty clip and path names, and recursive mixing.
			gameObject = null;
			animationName = string.Empty;
			transform = string.Empty;
			recursive = true;
		}

		public override void OnEnter()
		{
			DoAddMixingTransform();
			
			Finish();
		}
		
		void DoAddMixingTransform()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			// A missing object or Animation component skips the mixing silently, and OnEnter still
			// calls Finish.
			if (go == null || go.GetComponent<Animation>() == null)
			{
				return;
			}
			
			// Indexing by name gives null for a clip not added to the component, which also ends
			// the method without mixing.
			AnimationState animState = go.GetComponent<Animation>()[animationName.Value];
			if (animState == null)
			{
				return;
			}

			// Find resolves the path below the target's own transform.
			Transform t = go.transform.Find(transform.Value);
			animState.AddMixingTransform(t, recursive.Value);
		}		
	}
}
