/*
 * Picks one Vector3 from a list at random, weighted by a parallel list of weights, then finishes.
 * It stores both the chosen vector and its position in the list. The two arrays are paired by
 * position, so weights[i] is the weight of vector3Array[i].
 */
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Vector3)]
	[Tooltip("Select a Random Vector3 from a Vector3 array and store the selected index.")]
	public class SelectRandomVector3andNumberInt : FsmStateAction
	{
		[CompoundArray("Vectors", "Vector", "Weight")]
		[Tooltip("A possible Vector3 choice.")]
		public FsmVector3[] vector3Array;

		[HasFloatSlider(0, 1)]
		[Tooltip("The relative probability of this Vector3 being picked. E.g. a weight of 0.5 is half as likely to be picked as a weight of 1.")]
		public FsmFloat[] weights;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the selected Vector3 in a Vector3 Variable.")]
		public FsmVector3 storeVector3;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the selected index (0-based).")]
		public FsmInt storeIndex;

		public override void Reset()
		{
			vector3Array = new FsmVector3[3];
			// Equal weights of 1 give each of the three default slots the same chance.
			weights = new FsmFloat[3] { 1f, 1f, 1f };
			storeVector3 = null;
			storeIndex = null;
		}

		public override void OnEnter()
		{
			DoSelectRandomVector3();
			Finish();
		}

		private void DoSelectRandomVector3()
		{
			// A missing or empty list, or unset output variables, store nothing and leave both
			// outputs as they were.
			if (vector3Array == null) { return; }
			if (vector3Array.Length == 0) { return; }
			if (storeVector3 == null) { return; }
			if (storeIndex == null) { return; }

			// The index is drawn from weights but used on vector3Array, so weights must not hold
			// more entries than vector3Array.
			int index = ActionHelpers.GetRandomWeightedIndex(weights);
			// -1 is treated as no pick, and both outputs then keep their earlier values.
			if (index != -1)
			{
				storeVector3.Value = vector3Array[index].Value;
				storeIndex.Value = index;
			}
		}
	}
}
