using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Cuts a float down to a given number of decimal places by scaling, flooring and scaling back,
	/// then writes the result and finishes on entry.
	/// </summary>
	[ActionCategory("Custom")]
	[Tooltip("Trims a float to a specified number of decimal places.")]
	public class TruncateFloat : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The float number to truncate.")]
		public FsmFloat inputFloat;

		[RequiredField]
		[Tooltip("The number of decimal places to truncate to.")]
		public FsmInt decimalPlaces;

		[Tooltip("Store the truncated float value here.")]
		[UIHint(UIHint.Variable)]
		public FsmFloat resultFloat;

		public override void Reset()
		{
			inputFloat = 0f;
			decimalPlaces = 0;
			resultFloat = null;
		}

		public override void OnEnter()
		{
			resultFloat.Value = Truncate(inputFloat.Value, decimalPlaces.Value);
			Finish();
		}

		// Truncates a float to the specified number of decimal places.
		private float Truncate(float value, int decimals)
		{
			float factor = Mathf.Pow(10, decimals);
			// With 3.14159 and 2 places, the factor is 100 and 314.159 floors to 314, giving 3.14.
			// Floor goes toward negative infinity, so -1.237 gives -1.24.
			return Mathf.Floor(value * factor) / factor;
		}
	}
}
