/*
 * Reads any field of a named skill in a SkillData asset, chosen by name through reflection, and
 * stores it as text in an FSM string. It checks and casts the object, finds the first skill whose
 * skillName matches elementName, and looks up childElementName on SkillInfo. It finishes on every
 * path within OnEnter.
 */
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Get a value from a specified child element of a ScriptableObject and store it as a string.")]
    public class GetScritableObjectStringValue : FsmStateAction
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
        [Tooltip("Store the value in a string variable.")]
        public FsmString storeStringValue;

        public override void Reset()
        {
            scriptableObject = null;
            elementName = null;
            childElementName = null;
            storeStringValue = null;
        }

        public override void OnEnter()
        {
            if (scriptableObject.Value == null)
            {
                LogError("ScriptableObject is null.");
                Finish();
                return;
            }

            SkillData skillData = scriptableObject.Value as SkillData;
            if (skillData == null)
            {
                LogError("ScriptableObject is not a SkillData.");
                Finish();
                return;
            }

            foreach (SkillData.SkillInfo skill in skillData.skills)
            {
                // The first exact, case-sensitive name match wins. The return after Finish stops
                // the search, so later skills with the same name are ignored.
                if (skill.skillName == elementName.Value)
                {
                    FieldInfo field = typeof(SkillData.SkillInfo).GetField(childElementName.Value);
                    if (field != null)
                    {
                        object value = field.GetValue(skill);
                        // ToString works for any field type. An int 3 becomes "3", and a float is
                        // formatted with the current culture.
                        storeStringValue.Value = value.ToString();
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
