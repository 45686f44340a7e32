/*
 * Pulses a target's uniform scale between defaultSize and targetSize with DOTween, one leg per
 * duration. OnEnter sets the scale to defaultSize and starts the first tween. OnTweenComplete
 * starts the opposite leg whenever one ends, so tweens keep chaining until stopTween is true at a
 * completion or OnExit kills the live tween. The action never calls Finish.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using DG.Tweening;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GUI)]
	public class ChangeUISizeForTime : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmFloat defaultSize;
		public FsmFloat targetSize;
		public FsmFloat duration;
        public FsmBool stopTween;
        private GameObject targetObject;
		private Tweener tweener;
		/// <summary>
		/// Tracks the direction of the last tween started (false means heading to targetSize). It
		/// is reset neither on entry nor in Reset, so it carries across state entries.
		/// </summary>
		private bool isDefaultSize = true;
		
		public override void Reset()
		{
			gameObject = null;
			defaultSize = 1;
			targetSize = 1.1f;
			duration = 0.2f;
            stopTween = false;
        }
		
		public override void OnEnter()
		{
			targetObject = Fsm.GetOwnerDefaultTarget(gameObject);
			if (targetObject != null)
			{
				targetObject.transform.localScale = new Vector3(defaultSize.Value, defaultSize.Value, defaultSize.Value);
				
				if (isDefaultSize)
				{
					tweener = targetObject.transform.DOScale(targetSize.Value, duration.Value);
					isDefaultSize = false;
				}
				else
				{
					tweener = targetObject.transform.DOScale(defaultSize.Value, duration.Value);
					isDefaultSize = true;
				}
				
				// With the defaults the scale goes from 1 to 1.1 in 0.2 s, back to 1 in 0.2 s, and
				// so on.
				tweener.OnComplete(OnTweenComplete);
			}
		}
		
		private void OnTweenComplete()
		{
            // stopTween is checked only when a leg completes, so setting it lets the current leg
            // finish and then stops the chain.
            if (stopTween.Value)
                return;
			if (isDefaultSize)
			{
				tweener = targetObject.transform.DOScale(targetSize.Value, duration.Value);
				isDefaultSize = false;
			}
			else
			{
				tweener = targetObject.transform.DOScale(defaultSize.Value, duration.Value);
				isDefaultSize = true;
			}
			
			tweener.OnComplete(OnTweenComplete);
		}
		
		public override void OnExit()
		{
			if (tweener != null)
			{
				// tweener always holds the latest leg, so killing it ends the chain. DOTween's
				// Kill does not complete the tween by default, so OnTweenComplete is not called to
				// start another.
				tweener.Kill();
			}
		}
	}
}
