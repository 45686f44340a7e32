/*
 * Finishes as soon as the state is entered, reading and changing nothing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Lorlanix")]
    public class CheckUIImageFillAndSubtractInt : FsmStateAction
    {
        public override void OnEnter()
        {
            Finish();
        }
    }
}
