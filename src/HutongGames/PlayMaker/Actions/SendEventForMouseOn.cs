/*
 * Sends sendEvent when an EventSystem raycast finds the pointer over the owner GameObject, with
 * checks running in OnUpdate. With everyFrame clear, the first update that resolves a target
 * finishes the action, so it checks only once. With everyFrame set, it keeps checking and fires
 * once per entry, using isMouseOver to detect the change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GUIElement)]
	[Tooltip("Sends an event when the mouse cursor is over a UI Button.")]
	public class SendEventForMouseOn : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject with the UI Button component.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("The event to send when the mouse cursor is over the button.")]
		public FsmEvent sendEvent;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		private GameObject cachedGameObject;
		private bool isMouseOver;

		public override void Reset()
		{
			gameObject = null;
			sendEvent = null;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			// Cleared on entry, so a pointer already over the object fires on the first update.
			isMouseOver = false;
		}

		public override void OnUpdate()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

			if (IsMouseOverUI(go) && !isMouseOver)
			{
				isMouseOver = true;
				Fsm.Event(sendEvent);
			}
			else if (!IsMouseOverUI(go) && isMouseOver)
			{
				isMouseOver = false;
			}

			// Finish is reached only after a target has resolved. Updates with no target return
			// earlier, and the action keeps running.
			if (!everyFrame)
			{
				Finish();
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
