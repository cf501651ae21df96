/*
 * Keeps an entity's skill list and merges added skills into existing ones by ID. Change events are
 * raised only for ACTIVE cast skills; changes to other skills update the list silently.
 * frameUpdate passes the frame delta on to each skill.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class SkillComponent : IData, IComp
{
    public List<SkillInfo> skills = new List<SkillInfo>();

    public const string ADD_SKILL = "add-skill";
    public const string REMOVE_SKILL = "remove-skill";
    public const string SKILL_LEVEL_UP = "skill_level_up";
    public const string SET_SELECT_SKILL = "set-select-skill";


    
    //获取第一常用的主动技能
    public SkillInfo GetFirstCommonCastSkill()
    {
        // Returns the first skill in list order that is ACTIVE and has a positive Weight, or null
        // if there is none.
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skillConfig.Weight> 0 && skills[i].skillConfig.CastType == CastType.ACTIVE) {
                return skills[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on config ID, as GetSkillByConfigId below does, and returns null when the skill is
    /// absent.
    /// </summary>
    public SkillInfo GetSkillById(string skillId)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skillConfig.ID == skillId)
            {
                return skills[i];
            }
        }
        return null;
    }

    public SkillInfo GetSkillByConfigId(string skillId)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skillConfig.ID == skillId)
            {
                return skills[i];
            }
        }
        return null;
    }

    internal void setSelectSkills(List<SkillInfo> selectSkills)
    {
        // Only raises SET_SELECT_SKILL with the list; nothing is stored.
        changeProperty(SET_SELECT_SKILL, selectSkills);
    }

    public void AddSkill(SkillInfo skill)
    {
        // skill.id is compared against config IDs. On a match the levels are summed into the
        // existing entry (level 2 plus 1 gives 3) and the passed object is not added.
        SkillInfo result = GetSkillById(skill.id);
        if (result != null)
        {
            result.level += skill.level;
        }
        else
        {
            skills.Add(skill);
        }
        if (skill.skillConfig.CastType == CastType.ACTIVE)
        {
            changeProperty(ADD_SKILL, skill);
        }
    }

    internal void removeSkill(SkillInfo skill)
    {
        skills.Remove(skill);
        if (skill.skillConfig.CastType == CastType.ACTIVE)
        {
            changeProperty(REMOVE_SKILL, skill);
        }
    }

    public void AddSkillLevel(string skillId)
    {
        // The skill must already exist, since a null lookup would throw on the increment.
        SkillInfo skill = GetSkillById(skillId);
        skill.level++;
        if (skill.skillConfig.CastType == CastType.ACTIVE)
        {
            changeProperty(SKILL_LEVEL_UP, skill);
        }
    }

    public void AddSkillLevel(string skillId, int addLevel)
    {
        SkillInfo skill = GetSkillById(skillId);
        skill.level += addLevel;
        if (skill.skillConfig.CastType == CastType.ACTIVE)
        {
            changeProperty(SKILL_LEVEL_UP, skill);
        }
    }

    public void frameUpdate(float delta)
    {
        skills.ForEach(skill => skill.frameUpdate(delta));
    }

    public void secondUpdate()
    {
    }
}
