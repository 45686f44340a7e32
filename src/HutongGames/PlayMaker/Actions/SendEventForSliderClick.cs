/*
 * Sends sendEvent when a Slider on the owner GameObject changes value. It detects changes in two
 * ways: a listener on the slider's onValueChanged event and, with everyFrame, a poll against
 * previousValue on each update. Both share previousValue, so a change already reported by one is
 * not sent again by the other. The listener is added on entry and stays registered until OnExit
 * removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GUIElement)]
	[Tooltip("Send an event when the UI Slider's value is changed.")]
	public class SendEventForSliderClick : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The UI Slider to monitor.")]
		public FsmOwnerDefault gameObject;

		[Tooltip("The event to send when the slider value is changed.")]
		public FsmEvent sendEvent;

		[Tooltip("Repeat every frame. Useful if the value is animated.")]
		public bool everyFrame;

		private Slider slider;
		private float previousValue;

		public override void Reset()
		{
			gameObject = null;
			sendEvent = null;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);

			if (go != null)
			{
				slider = go.GetComponent<Slider>();

				if (slider != null)
				{
					// Capturing the starting value means only changes made after entry count.
					previousValue = slider.value;
					slider.onValueChanged.AddListener(OnSliderValueChanged);
				}
				else
				{
					LogError("Missing Slider component on " + go.name);
					Finish();
				}
			}
			else
			{
				LogError("Missing GameObject");
				Finish();
			}

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			if (everyFrame)
			{
				CheckSliderValue();
			}
		}

		private void OnSliderValueChanged(float value)
		{
			// Mathf.Approximately treats tiny float differences as no change. previousValue
			// advances only when an event is sent.
			if (!Mathf.Approximately(value, previousValue))
			{
				Fsm.Event(sendEvent);
				previousValue = value;
			}
		}

		private void CheckSliderValue()
		{
			if (slider == null)
			{
				return;
			}

			if (!Mathf.Approximately(slider.value, previousValue))
			{
				Fsm.Event(sendEvent);
				previousValue = slider.value;
			}
		}

		public override void OnExit()
		{
			if (slider != null)
			{
				// Removing the same method group unregisters the listener added on entry, so
				// re-entering the state does not stack handlers.
				slider.onValueChanged.RemoveListener(OnSliderValueChanged);
			}
		}
	}
}
