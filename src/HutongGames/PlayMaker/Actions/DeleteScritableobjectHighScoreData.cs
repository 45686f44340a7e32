/*
 * Sets every public instance int field of the assigned ScriptableObject to 0 and every public
 * instance float field to 0f, all at once when the state is entered. The fields are found by
 * reflection on the object's runtime type, so any set of fields works; fields of other types are
 * left unchanged.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GameData")]
    [Tooltip("Reset all high score values in the specified ScoreData ScriptableObject to 0.")]
    public class DeleteScritableobjectHighScoreData : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Target ScoreData ScriptableObject.")]
        public ScriptableObject targetScoreData;

        public override void Reset()
        {
            targetScoreData = null;
        }

        public override void OnEnter()
        {
            if (targetScoreData == null)
            {
                Finish();
                return;
            }

            // Only public instance fields are listed, so properties, static fields and non-public
            // fields are not reset.
            FieldInfo[] fields = targetScoreData.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (var field in fields)
            {
                // The type must match exactly, so an enum, long or double field is skipped even if
                // it holds a number.
                if (field.FieldType == typeof(int))
                {
                    field.SetValue(targetScoreData, 0);
                }
                else if (field.FieldType == typeof(float))
                {
                    field.SetValue(targetScoreData, 0f);
                }
            }

            Finish();
        }
    }
}
