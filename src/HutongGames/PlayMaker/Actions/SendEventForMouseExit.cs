/*
 * Sends sendEvent when the pointer leaves the owner GameObject, judged by an EventSystem raycast
 * at the mouse position. The exit is edge-detected: isMouseOver must first be seen true before a
 * later false reading counts, so a pointer that is never over the object never fires. Without
 * everyFrame the action finishes after its first exit; with it, each later departure fires again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GUIElement)]
	[Tooltip("Sends an event when the mouse cursor exits a UI Button.")]
	public class SendEventForMouseExit : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject with the UI Button component.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("The event to send when the mouse cursor exits the button.")]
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

			// The check on entry can only record entry; the exit is watched for on each update.
			CheckMouseExit();
		}

		public override void OnUpdate()
		{
			CheckMouseExit();
		}

		/// <summary>
		/// When no target resolves, the method returns without reading the pointer, so the flag
		/// keeps its value across such frames.
		/// </summary>
		private void CheckMouseExit()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

			// The exit branch is tested first. The else branch raycasts again and arms the flag
			// once the pointer is found over the object.
			if (!IsMouseOverUI(go) && isMouseOver)
			{
				isMouseOver = false;
				Fsm.Event(sendEvent);

				// Without every frame the action is done once it has sent one exit.
				if (!everyFrame)
				{
					Finish();
				}
			}
			else if (IsMouseOverUI(go) && !isMouseOver)
			{
				isMouseOver = true;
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
