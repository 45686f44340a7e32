/*
 * A PlayMaker action that, on entering its state, finds a field on a TutorealData asset by name
 * through reflection and writes the configured bool into it. It then finishes at once, so it never
 * runs across frames.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Reflection;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

[ActionCategory("CustomActions")] // Put your actions into subcategories.
[Tooltip("Sets a specified bool value in the TutorealData ScriptableObject.")]
public class SetTutorialData : FsmStateAction
{
		[RequiredField]
		[Tooltip("The TutorealData ScriptableObject to modify.")]
		public TutorealData tutorealData;

		[RequiredField]
		[Tooltip("The name of the bool field to modify.")]
		public FsmString boolFieldName;

		[RequiredField]
		[Tooltip("The value to set the specified bool field to.")]
		public FsmBool boolValue;

		public override void Reset()
		{
			tutorealData = null;
			boolFieldName = null;
			boolValue = null;
		}

		public override void OnEnter()
		{
			// A null asset or an empty name skips the write without logging, and the action still
			// finishes.
			if (tutorealData != null && !string.IsNullOrEmpty(boolFieldName.Value))
			{
				// Use reflection to set the bool field
				FieldInfo fieldInfo = tutorealData.GetType().GetField(boolFieldName.Value);
				// GetField with only a name finds public fields alone, so private or misspelled
				// names land in the error branch, as does a field of another type.
				if (fieldInfo != null && fieldInfo.FieldType == typeof(bool))
				{
					fieldInfo.SetValue(tutorealData, boolValue.Value);
				}
				else
				{
					Debug.LogError($"Field '{boolFieldName.Value}' not found or is not a bool in {tutorealData.name}.");
				}
			}

			// Close the action.
			Finish();
		}

}
