/*
 * Compares an int variable against a list of candidate ints and sends the event paired with the
 * first match. The check runs once when the state is entered, or on every frame when everyFrame is
 * set. intValues and events are parallel arrays, so index i of one pairs with index i of the
 * other.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.SceneManagement;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.StateMachine)]
	[Tooltip("Selects an event based on the specified int value.")]
	public class SelectIntEvent : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("The int variable to check.")]
		public FsmInt intVariable;

		[CompoundArray("Events", "Int Value", "Event")]
		[Tooltip("Specify the int values and corresponding events.")]
		public FsmInt[] intValues;
		public FsmEvent[] events;

		[Tooltip("Repeat every frame. Useful if the int variable is changing and the action needs to re-evaluate every frame.")]
		public bool everyFrame;

		public override void OnEnter()
		{
			DoSelectEvent();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoSelectEvent();
		}

		private void DoSelectEvent()
		{
			// Arrays of different lengths are rejected up front so that events[i] exists for every
			// i in intValues. The check runs on each call, so with everyFrame a bad setup logs an
			// error every frame.
			if (intVariable == null || intValues == null || events == null || intValues.Length != events.Length)
			{
				LogError("Invalid configuration. Please check the action properties.");
				return;
			}

			int currentValue = intVariable.Value;
			for (int i = 0; i < intValues.Length; i++)
			{
				// The first match wins: with intValues 3, 5, 3 and a value of 3, only events[0] is
				// sent. With no match, nothing is sent.
				if (currentValue == intValues[i].Value)
				{
					Fsm.Event(events[i]);
					return;
				}
			}
		}
	}
}
