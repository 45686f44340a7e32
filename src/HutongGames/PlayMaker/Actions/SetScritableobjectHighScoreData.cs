/*
 * Raises a named int field of a ScriptableObject to a new score only when the new score is higher,
 * so the field keeps the best value seen so far. The field is found by reflection on the object's
 * runtime type. A missing asset, an empty or unknown name, or a field that is not an int ends the
 * action without a write.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GameData")]
    [Tooltip("Set high score value to ScriptableObject only if the new value is higher than the existing value.")]
    public class SetScritableobjectHighScoreData : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Target ScoreData ScriptableObject.")]
        public ScriptableObject targetScoreData;

        [RequiredField]
        [Tooltip("Field name in ScoreData to write (e.g. saidai, maisuu, taiho).")]
        public FsmString fieldName;

        [RequiredField]
        [Tooltip("New score value. Will only be written if higher than existing value.")]
        public FsmInt writeValue;

        public override void Reset()
        {
            targetScoreData = null;
            fieldName = "";
            writeValue = 0;
        }

        public override void OnEnter()
        {
            if (targetScoreData == null || string.IsNullOrEmpty(fieldName.Value))
            {
                Finish();
                return;
            }

            // The name must match a public instance field exactly, including case.
            FieldInfo field = targetScoreData.GetType().GetField(fieldName.Value, BindingFlags.Public | BindingFlags.Instance);
            if (field == null)
            {
                Finish();
                return;
            }

            // Only int fields are compared here. A float field with that name is left alone, even
            // though the read action handles floats too.
            if (field.FieldType != typeof(int))
            {
                Finish();
                return;
            }

            int currentValue = (int)field.GetValue(targetScoreData);

            // The comparison is strictly greater: an existing 120 and a new 120 leave the field
            // unchanged, while a new 121 writes 121. Lower values are never written, so this
            // action cannot reduce a score.
            if (writeValue.Value > currentValue)
            {
                field.SetValue(targetScoreData, writeValue.Value);
            }

            Finish();
        }
    }
}
