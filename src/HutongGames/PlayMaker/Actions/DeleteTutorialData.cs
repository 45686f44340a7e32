/*
 * On entering the state, uses reflection to set every public bool field of the assigned data asset
 * to false, then finishes the action.
 */
using UnityEngine;
using System.Reflection;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("CustomActions")]
    [Tooltip("Sets all bool values in the specified TutorealData ScriptableObject to false.")]
    public class DeleteTutorialData : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The TutorealData ScriptableObject to modify.")]
        public TutorealData tutorealData;

        public override void Reset()
        {
            tutorealData = null;
        }

        public override void OnEnter()
        {
            // With no asset assigned nothing is changed, but Finish is still called.
            if (tutorealData != null)
            {
                FieldInfo[] fields = tutorealData.GetType().GetFields();
                foreach (FieldInfo field in fields)
                {
                    // Exact type match, so fields of other types, including nullable bools, are
                    // left untouched.
                    if (field.FieldType == typeof(bool))
                    {
                        field.SetValue(tutorealData, false);
                    }
                }
            }

            Finish();
        }
    }
}
