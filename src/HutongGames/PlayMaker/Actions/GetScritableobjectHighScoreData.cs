/*
 * Reads one public int or float field of a ScriptableObject, chosen by name at run time, and
 * copies it into the matching FSM variable. The field is found by reflection on the object's
 * runtime type. An int field goes to storeInt and a float field to storeFloat; other types are
 * ignored. The action finishes in the frame it is entered, including when the asset, name or field
 * is missing.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GameData")]
    [Tooltip("Get high score value from ScriptableObject. Supports int and float fields.")]
    public class GetScritableobjectHighScoreData : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Target ScoreData ScriptableObject.")]
        public ScriptableObject targetScoreData;

        [RequiredField]
        [Tooltip("Field name in ScoreData to read (e.g. saidai, maisuu, clea).")]
        public FsmString fieldName;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store value if the field type is int.")]
        public FsmInt storeInt;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store value if the field type is float.")]
        public FsmFloat storeFloat;

        public override void Reset()
        {
            targetScoreData = null;
            fieldName = "";
            storeInt = null;
            storeFloat = null;
        }

        public override void OnEnter()
        {
            if (targetScoreData == null || string.IsNullOrEmpty(fieldName.Value))
            {
                Finish();
                return;
            }

            // The name must match the field exactly, including case. A property or a non-public
            // field with that name is not found.
            FieldInfo field = targetScoreData.GetType().GetField(fieldName.Value, BindingFlags.Public | BindingFlags.Instance);
            if (field == null)
            {
                Finish();
                return;
            }

            // Only the variable that matches the field's type is written. The other keeps its
            // value, so for an int field storeFloat stays unchanged.
            if (field.FieldType == typeof(int))
            {
                if (storeInt != null)
                {
                    // The type check above makes this unboxing match the stored int.
                    storeInt.Value = (int)field.GetValue(targetScoreData);
                }
            }
            else if (field.FieldType == typeof(float))
            {
                if (storeFloat != null)
                {
                    // A float field never writes to storeInt, even if storeInt is set.
                    storeFloat.Value = (float)field.GetValue(targetScoreData);
                }
            }

            Finish();
        }
    }
}
