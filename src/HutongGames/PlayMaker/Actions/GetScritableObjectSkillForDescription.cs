using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Single-shot action: every path through OnEnter calls Finish, whether the lookup succeeds or
    /// fails.
    /// </summary>
    public class GetScritableObjectSkillForDescription : FsmStateAction
    {
        [RequiredField]
        [ObjectType(typeof(SkillData))]  // SkillData tipindeki bir ScriptableObject üzerinde çalışacağız.
        public FsmObject skillDataObject;  // FSM de kablolanacak SkillData objesi.

        [RequiredField]
        public FsmString skillName;  // skillName FSM üzerinden erişilecek.

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmString descriptionVariable;  // FSM üzerinde kablolanacak description değişkeni.

        public override void Reset()
        {
            skillDataObject = null;
            skillName = null;
            descriptionVariable = null;
        }

        public override void OnEnter()
        {
            // Eğer skillDataObject boşsa hata ver.
            if (skillDataObject.Value == null)
            {
                LogError("SkillData object is null.");
                Finish();
                return;
            }

            // skillDataObject'i, SkillData tipine dönüştür.
            SkillData skillData = skillDataObject.Value as SkillData;
            // The "as" cast yields null when some other object type is assigned, a separate case
            // from the unset object above.
            if (skillData == null)
            {
                LogError("Object is not a SkillData.");
                Finish();
                return;
            }

            // skills dizisindeki her beceriyi kontrol et
            foreach (var skill in skillData.skills)
            {
                // Skill ismi ile eşleşiyorsa, FSM üzerinden kablolanmış değişkene açıklamayı ata.
                if (skill.skillName == skillName.Value)
                {
                    // The first skill whose name matches exactly (case-sensitive string ==) wins;
                    // later entries with the same name are ignored.
                    descriptionVariable.Value = skill.Description; // Açıklamayı FSM değişkenine ata.
                    Finish();  // İşlem tamamlandı.
                    return;
                }
            }

            // Eğer skillName ile eşleşen bir skill bulunamadıysa hata ver.
            LogError("Skill not found: " + skillName.Value);
            // With no match, descriptionVariable keeps whatever value it held before.
            Finish();  // İşlem tamamlandı.
        }
    }
}
