/*
 * Watches, on each frame while the state is active, whether the pointer is over the owner
 * GameObject according to an EventSystem raycast. It sends sendEvent on each change from not over
 * to over. isMouseOver remembers the last reading, so the event fires once per entry rather than
 * on every frame the pointer stays there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GUIElement)]
	[Tooltip("Sends an event when the mouse cursor enters a UI Button.")]
	public class SendEventForMouseEnter : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject with the UI Button component.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("The event to send when the mouse cursor enters the button.")]
		public FsmEvent sendEvent;

		private GameObject cachedGameObject;
		private bool isMouseOver;

		public override void Reset()
		{
			gameObject = null;
			sendEvent = null;
		}

		public override void OnEnter()
		{
			// Clearing the flag on entry means a pointer already over the object when the state
			// starts counts as entering on the first update.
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
		}

		/// <summary>
		/// Raycasts all UI targets under the mouse position and reports whether the given object is
		/// among the hits, whether or not it is the topmost one.
		/// </summary>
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
