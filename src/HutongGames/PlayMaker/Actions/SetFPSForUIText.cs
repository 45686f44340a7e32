/*
 * Does no work: the action finishes as soon as its state is entered.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Lorlanix")]
    public class SetFPSForUIText : FsmStateAction
    {
        public override void OnEnter()
        {
            Finish();
        }
    }
}
