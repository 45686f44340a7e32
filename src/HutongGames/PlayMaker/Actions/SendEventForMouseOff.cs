/*
 * Sends sendEvent once each time the pointer moves off the owner GameObject, checking an
 * EventSystem raycast on every update while the state is active. It works like the enter-detection
 * actions with the flag's meaning inverted. The action never calls Finish, so it runs until the
 * state exits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Edge-triggered on leaving: here the flag is true while the pointer is away.
	/// </summary>
	[ActionCategory(ActionCategory.GUIElement)]
	[Tooltip("Sends an event when the mouse cursor is not over a UI Button.")]
	public class SendEventForMouseOff : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject with the UI Button component.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("The event to send when the mouse cursor is not over the button.")]
		public FsmEvent sendEvent;

		private GameObject cachedGameObject;
		private bool isMouseOff;

		public override void Reset()
		{
			gameObject = null;
			sendEvent = null;
		}

		public override void OnEnter()
		{
			// Clearing the flag means a pointer already off the object when the state starts fires
			// on the first update. After that it fires again only once the pointer has been seen
			// over the object and then leaves.
			isMouseOff = false;
		}

		public override void OnUpdate()
		{
			// The target is resolved on each update, so a changed owner target is followed. When
			// there is none, the frame is skipped and the flag is unchanged.
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

			if (!IsMouseOverUI(go) && !isMouseOff)
			{
				isMouseOff = true;
				Fsm.Event(sendEvent);
			}
			else if (IsMouseOverUI(go) && isMouseOff)
			{
				isMouseOff = false;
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
