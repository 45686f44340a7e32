/*
 * Reads one numeric field of a named skill from a SkillData asset into an FSM variable, and the
 * field is chosen by name at run time through reflection. OnEnter checks the object, casts it to
 * SkillData and walks its skills for the first one whose skillName equals elementName. It then
 * looks up childElementName as a field of SkillInfo. An int field goes to storeIntValue, a float
 * field goes to storeFloatValue, and any other type is logged as a mismatch. Every path in OnEnter
 * calls Finish, so the action runs once per state entry.
 */
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Get a value from a specified child element of a ScriptableObject.")]
    public class GetScritableObjectStoreValue : FsmStateAction
    {
        [RequiredField]
        [ObjectType(typeof(SkillData))]
        [Tooltip("The ScriptableObject to get the value from.")]
        public FsmObject scriptableObject;

        [RequiredField]
        [Tooltip("The name of the element to reference.")]
        public FsmString elementName;

        [RequiredField]
        [Tooltip("The name of the child element to reference.")]
        public FsmString childElementName;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the value in an int variable.")]
        public FsmInt storeIntValue;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the value in a float variable.")]
        public FsmFloat storeFloatValue;

        public override void Reset()
        {
            scriptableObject = null;
            elementName = null;
            childElementName = null;
            storeIntValue = null;
            storeFloatValue = null;
        }

        public override void OnEnter()
        {
            if (scriptableObject.Value == null)
            {
                LogError("ScriptableObject is null.");
                Finish();
                return;
            }

            // The as-cast gives null instead of throwing when the asset is some other
            // ScriptableObject type, and the next check reports that case.
            SkillData skillData = scriptableObject.Value as SkillData;
            if (skillData == null)
            {
                LogError("ScriptableObject is not a SkillData.");
                Finish();
                return;
            }

            foreach (SkillData.SkillInfo skill in skillData.skills)
            {
                // The comparison is exact and case-sensitive. Only the first skill with a matching
                // name is used, because the method returns inside the loop.
                if (skill.skillName == elementName.Value)
                {
                    // GetField with only a name finds public fields. A non-public field or a
                    // property of SkillInfo is therefore reported as not found.
                    FieldInfo field = typeof(SkillData.SkillInfo).GetField(childElementName.Value);
                    if (field != null)
                    {
                        object value = field.GetValue(skill);
                        // The int branch is tested first, so the field's declared type alone picks
                        // the output when both are set. The casts unbox the value and need its
                        // exact type, which the FieldType checks ensure.
                        if (storeIntValue != null && field.FieldType == typeof(int))
                        {
                            storeIntValue.Value = (int)value;
                        }
                        else if (storeFloatValue != null && field.FieldType == typeof(float))
                        {
                            storeFloatValue.Value = (float)value;
                        }
                        else
                        {
                            LogError("Variable type does not match field type.");
                        }
                    }
                    else
                    {
                        LogError("Child element not found in SkillInfo class.");
                    }
                    Finish();
                    return;
                }
            }
            LogError("Element not found in ScriptableObject.");
            Finish();
        }
    }
}
