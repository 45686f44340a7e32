/*
 * Shows a frame-rate reading in a UI Text, refreshed at most every half second of real time.
 * OnEnter finds and caches the Text. UpdateFPS runs on entry, and every frame when everyFrame is
 * set. It adds unscaled frame time and rewrites the text once the total reaches 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("UI")]
	[Tooltip("Displays the current FPS value in the specified UI Text component, rounded to one decimal place.")]
	public class SetFPSValueForUiText : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The UI Text component where the FPS value will be displayed.")]
		public FsmOwnerDefault uiTextObject;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		private Text targetText;
		/// <summary>
		/// Carries over between entries to the state, because only Reset clears it.
		/// </summary>
		private float elapsedTime = 0.0f;
		private float fps = 0.0f;

		public override void Reset()
		{
			uiTextObject = null;
			everyFrame = false;
			elapsedTime = 0.0f;
			fps = 0.0f;
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(uiTextObject);

			if (go != null)
			{
				targetText = go.GetComponent<Text>();

				if (targetText == null)
				{
					LogError("Missing Text component on the specified GameObject.");
					Finish();
				}
			}

			UpdateFPS();

			// With everyFrame off, only one frame's time is added, so the text changes only if
			// earlier entries had already brought the total to 0.5 s.
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			UpdateFPS();
		}

		private void UpdateFPS()
		{
			if (targetText == null)
				return;

			// 経過時間を毎フレーム加算
			elapsedTime += Time.unscaledDeltaTime;
			// 0.5秒ごとに更新
			if (elapsedTime >= 0.5f)
			{
				// The reading comes from the latest frame's duration alone, not an average over
				// the half second: a last frame of 0.02 s shows "50.0".
				fps = 1.0f / Time.unscaledDeltaTime;

				// 小数第1位まで表示
				targetText.text = fps.ToString("F1");
				// Resetting to 0 rather than subtracting 0.5 drops the overshoot, so refreshes
				// come at 0.5 s or a little later.
				elapsedTime = 0.0f;
			}
		}
	}
}
