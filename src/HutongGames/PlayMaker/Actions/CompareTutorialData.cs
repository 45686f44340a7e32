/*
 * Reads every public field of a TutorealData asset through reflection and sends allTrueEvent only
 * if none of its bool fields is false.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("CustomActions")]
    [Tooltip("Sends an event if all bool values in the specified TutorealData ScriptableObject are true.")]
    public class CompareTutorialData : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The TutorealData ScriptableObject to check.")]
        public TutorealData tutorealData;

        [Tooltip("Event to send if all bool fields are true.")]
        public FsmEvent allTrueEvent;

        public override void Reset()
        {
            tutorealData = null;
            allTrueEvent = null;
        }

        public override void OnEnter()
        {
            if (tutorealData != null)
            {
                bool allTrue = true;
                // GetFields with no flags returns public fields only, so non-public bools are not
                // checked, and fields of other types are skipped in the loop.
                FieldInfo[] fields = tutorealData.GetType().GetFields();

                foreach (FieldInfo field in fields)
                {
                    // Check for bool fields
                    if (field.FieldType == typeof(bool) && !(bool)field.GetValue(tutorealData))
                    {
                        allTrue = false;
                        break;
                    }
                }

                // With no bool fields at all, the flag stays true and the event is sent.
                // Otherwise, the first false field stops the scan.
                if (allTrue)
                {
                    Fsm.Event(allTrueEvent);
                }
            }

            Finish();
        }
    }
}
