/*
 * Stateless: ShowIndicate only hands the skill to changeProperty under SHOW_INDICATE.
 */
using LitJson;
using UnityEngine;

public class IndicateComponent : IData, IComp
{
    public void ShowIndicate(SkillInfo skill)
    {
        changeProperty(SHOW_INDICATE, skill);
    }
    public const string SHOW_INDICATE = "show-indicate";
}
