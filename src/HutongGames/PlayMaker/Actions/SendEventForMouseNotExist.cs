/*
 * Sends sendEvent whenever the pointer is not over the owner GameObject according to an
 * EventSystem raycast. Unlike the edge-detected actions, it fires on every check that finds the
 * pointer away. Without everyFrame it checks once on entry and finishes; with it, a check runs on
 * each update and the action keeps running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GUIElement)]
	[Tooltip("Sends an event when the mouse cursor is not over a specified UI Button.")]
	public class SendEventForMouseNotExist : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject with the UI Button component.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("The event to send when the mouse cursor is not over the button.")]
		public FsmEvent sendEvent;

		[Tooltip("Repeat every frame. Useful if the target object is likely to change.")]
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
			isMouseOver = false;

			if (!everyFrame)
			{
				CheckMouseNotExist();
				Finish();
			}
		}

		public override void OnUpdate()
		{
			// With everyFrame set, the event can fire on consecutive frames for as long as the
			// pointer stays away.
			if (everyFrame)
			{
				CheckMouseNotExist();
			}
		}

		private void CheckMouseNotExist()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

			// A missing target sends nothing, because the method has already returned before this
			// test.
			if (!IsMouseOverUI(go))
			{
				Fsm.Event(sendEvent);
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
