/*
 * Stores the current local time as a sixteen-digit string and finishes at once. The string holds a
 * four-digit year, then month, day, 24-hour hour, minute, second and hundredths, each padded with
 * zeros, so the strings sort in time order.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{    
    public class GetStatusDataAndTime : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmString dateString;
        
        public override void Reset()
        {
            dateString = null;
        }
        
        public override void OnEnter()
        {
            DateTime now = DateTime.Now;
            dateString.Value = now.ToString("yyyyMMddHHmmssff");
            Finish();
        }   
    }
}
