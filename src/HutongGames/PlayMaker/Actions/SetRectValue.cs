/*
 * Copies one FSM Rect value into a Rect variable, either once on entry or, when everyFrame is set,
 * again on every update until the state exits.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Variable)]
	[Tooltip("Sets the value of a Rect Variable.")]
	public class SetRectValue : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("The Rect Variable to set.")]
		public FsmRect rectVariable;

		[RequiredField]
		[Tooltip("The value to set it to.")]
		public FsmRect rectValue;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		public override void Reset()
		{
			rectVariable = null;
			rectValue = null;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			rectVariable.Value = rectValue.Value;
			
			// Without Finish the action stays active, so PlayMaker keeps calling OnUpdate each
			// frame.
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			// Re-reading rectValue each frame picks up any changes to its source variable while
			// the state is active.
			rectVariable.Value = rectValue.Value;
		}
	}
}
