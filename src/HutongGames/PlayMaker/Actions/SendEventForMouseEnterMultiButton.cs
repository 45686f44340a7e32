/*
 * Tracks pointer entry for the first buttonCount objects in gameObjects. Each time the pointer
 * moves onto one, it sends sendEvent and records the entered object and its name. Each object has
 * its own flag in isMouseOver, sized from buttonCount when the state is entered, so entries are
 * detected per object. Checks run on every update, and the action does not finish on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GUIElement)]
	[Tooltip("Sends an event when the mouse cursor enters any of the specified UI Buttons.")]
	public class SendEventForMouseEnterMultiButton : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The number of UI Buttons to check for mouse enter.")]
		public FsmInt buttonCount;

		[RequiredField]
		[Tooltip("The GameObjects with the UI Button components.")]
		[ArrayEditor(VariableType.GameObject)]
		public FsmGameObject[] gameObjects;

		[RequiredField]
		[Tooltip("The event to send when the mouse cursor enters any button.")]
		public FsmEvent sendEvent;

		[UIHint(UIHint.Variable)]
		[Tooltip("The name of the GameObject that the mouse entered.")]
		public FsmString enteredButtonName;

		[UIHint(UIHint.Variable)]
		[Tooltip("The GameObject that the mouse entered.")]
		public FsmGameObject enteredButton;

		private bool[] isMouseOver;

		public override void Reset()
		{
			buttonCount = 0;
			gameObjects = new FsmGameObject[0];
			sendEvent = null;
			enteredButtonName = null;
			enteredButton = null;
			isMouseOver = null;
		}

		public override void OnEnter()
		{
			// The flag array is rebuilt on each entry, clearing every flag. buttonCount is read
			// here and again on each update, so it is expected to stay the same while the state is
			// active.
			isMouseOver = new bool[buttonCount.Value];
		}

		public override void OnUpdate()
		{
			for (int i = 0; i < buttonCount.Value; i++)
			{
				// Null slots are skipped, and their flag keeps its value.
				var go = gameObjects[i].Value;
				if (go == null)
				{
					continue;
				}

				// If the pointer moves onto two listed objects in one frame, both send the event.
				// The output variables are written in array order, so they end up holding the
				// later object.
				if (IsMouseOverUI(go) && !isMouseOver[i])
				{
					isMouseOver[i] = true;
					enteredButtonName.Value = go.name;
					enteredButton.Value = go;
					Fsm.Event(sendEvent);
				}
				else if (!IsMouseOverUI(go) && isMouseOver[i])
				{
					isMouseOver[i] = false;
				}
			}
		}

		private bool IsMouseOverUI(GameObject go)
		{
			var pointerEventData = new PointerEventData(EventSystem.current);
			pointerEventData.position = Input.mousePosition;

			var results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointerEventData, results);

			foreach (var result in results)
			{
				if (result.gameObject == go)
				{
					return true;
				}
			}

			return false;
		}
	}
}
