/*
 * An asset holding an array of per-skill records, created from the ScriptableObjects/SkillData
 * menu. Initialize replaces the array with the given number of empty records.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewSkillData", menuName = "ScriptableObjects/SkillData", order = 1)]
public class SkillData : ScriptableObject
{
    [System.Serializable]
    public class SkillInfo
    {
        public string skillName;
        public int price;
        public int LevelNow;
        public int LevelMAX;
        public bool isLearned;
        public float Level1;
        public float Level2;
        public float Level3;
        public int Price1;
        public int Price2;
        public int Price3;
        public string Description;
        public string Effect0;
        public string Effect1;
        public string Effect2;
        public string Effect3;
    }

    public SkillInfo[] skills;

    public void Initialize(int numSkills)
    {
        // Any existing skills are discarded. A count of zero leaves an empty array, and a negative
        // count throws.
        skills = new SkillInfo[numSkills];
        for (int i = 0; i < numSkills; i++)
        {
            skills[i] = new SkillInfo();
        }
    }
}
