/*
 * Plays animator states picked at random from a list of names on a target GameObject, then
 * finishes at once. A non-positive count, an empty list, a missing object or a missing Animator
 * each finish without playing anything.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Animation)]
    [Tooltip("Plays a random animation from a list on a specified GameObject.")]
    public class PlayRandomAnim : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject with the Animator component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The names of the animations.")]
        public FsmString[] animationNames;

        [RequiredField]
        [Tooltip("The number of animations to play.")]
        public FsmInt numAnimations;

        public override void Reset()
        {
            gameObject = null;
            animationNames = new FsmString[0];
            numAnimations = 1;
        }

        public override void OnEnter()
        {
            if (numAnimations.Value <= 0 || animationNames.Length == 0)
            {
                Finish();
                return;
            }

            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            Animator animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                Finish();
                return;
            }

            // Each pass calls Play with a fresh pick in the same frame; numAnimations 3 makes
            // three calls.
            for (int i = 0; i < numAnimations.Value; i++)
            {
                // With int arguments Random.Range excludes the upper bound, so with 3 names the
                // index is 0, 1 or 2.
                int randomIndex = Random.Range(0, animationNames.Length);
                animator.Play(animationNames[randomIndex].Value);
            }

            Finish();
        }
    }
}
