/*
 * Sends sendEvent each time the pointer moves onto the owner GameObject, judged by a raycast
 * through the current EventSystem on every update. The isMouseOver flag turns the raycast reading
 * into an edge, so staying over the object does not repeat the event. The action never finishes on
 * its own and keeps watching while the state is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GUIElement)]
	[Tooltip("Sends an event when the mouse cursor enters a UI Image.")]
	public class SendEventForMouseEnterInUiImage : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject with the UI Image component.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("The event to send when the mouse cursor enters the image.")]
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
			isMouseOver = false;
		}

		public override void OnUpdate()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

			// Each test raycasts again, so the else branch uses a fresh reading. The flag clears
			// only once the pointer is seen off the object, which re-arms the next entry.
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
		/// A hit counts only if this exact object is in the raycast results. A hit on a child alone
		/// does not match.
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
