/*
 * Reads a public instance field of an OptionData asset by name through reflection. It writes the
 * value into whichever int, float or bool variable matches the field's type. errorEvent is sent
 * when the name is unknown or no matching variable receives the value, and the action finishes on
 * entry in every case.
 */
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom/ScriptableObjects")]
	[Tooltip("Gets a value from OptionData ScriptableObject using a variable name specified by string.")]
	public class GetOptionScritableobjectData : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The OptionData ScriptableObject to read from.")]
		public OptionData optionData;

		[RequiredField]
		[Tooltip("Name of the variable in OptionData to get.")]
		public FsmString variableName;

		[Tooltip("Store value if the field is an int.")]
		[UIHint(UIHint.Variable)]
		public FsmInt storeInt;

		[Tooltip("Store value if the field is a float.")]
		[UIHint(UIHint.Variable)]
		public FsmFloat storeFloat;

		[Tooltip("Store value if the field is a bool.")]
		[UIHint(UIHint.Variable)]
		public FsmBool storeBool;

		[Tooltip("Event sent if the variable name does not exist in OptionData.")]
		public FsmEvent errorEvent;

		public override void Reset()
		{
			optionData = null;
			variableName = "";
			storeInt = null;
			storeFloat = null;
			storeBool = null;
			errorEvent = null;
		}

		public override void OnEnter()
		{
			// With no asset or an empty name, nothing is read and no event is sent.
			if (optionData == null || string.IsNullOrEmpty(variableName.Value))
			{
				Finish();
				return;
			}

			string varName = variableName.Value;

			// The name match is case-sensitive, and only fields are found, not properties.
			FieldInfo field = typeof(OptionData).GetField(varName, BindingFlags.Instance | BindingFlags.Public);

			if (field == null)
			{
				if (errorEvent != null)
					Fsm.Event(errorEvent);
				Finish();
				return;
			}

			object value = field.GetValue(optionData);

			// Always fetch the actual value from OptionData
			if (field.FieldType == typeof(int) && !storeInt.IsNone)
			{
				storeInt.Value = (int)value;
			}
			else if (field.FieldType == typeof(float) && !storeFloat.IsNone)
			{
				storeFloat.Value = (float)value;
			}
			else if (field.FieldType == typeof(bool) && !storeBool.IsNone)
			{
				storeBool.Value = (bool)value;
			}
			else if (errorEvent != null)
			{
				Fsm.Event(errorEvent);
			}

			Finish();
		}
	}
}
