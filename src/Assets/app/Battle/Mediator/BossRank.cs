/*
 * Shows the boss-damage leaderboard and the player's own rank line during boss battles, and hides
 * itself in any other battle type. It listens to the player's damage-statistic component for the
 * own line and to the battle's damage-statistic component for the ranked list. Both are filled
 * once at start so they show before any event arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossRank : BaseMediator
{
    [SerializeField]
    private List<Text> Names;
    [SerializeField]
    private List<Text> Damages;
    [SerializeField]
    private Text MyName;
    [SerializeField]
    private Text MyDamage;


    BattleData battleData;
    DamageStatisticSelementComponent myDamageCompoent;
    DamageStatisticComponent damageStatisticComponent;

    /// <summary>
    /// Highlight colour for the player's own leaderboard entry.
    /// </summary>
    Color ColorMe = new Color(1, 211f / 255f, 118f / 255f);

    override public IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        gameObject.SetActive(battleData.battleType == BattleType.Boss);

        myDamageCompoent = battleData.playerInfo.GetComponent<DamageStatisticSelementComponent>();
        damageStatisticComponent = battleData.damageStatisticComponent;

        regist(myDamageCompoent, "boss-damage-chang", OnMyDamageChange);
        regist(myDamageCompoent, "rank-change", OnMyDamageChange);
        regist(damageStatisticComponent, "rank-change", OnRankChange);


        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        OnMyDamageChange(null);
        OnRankChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    void OnRankChange(object[] obj)
    {
        // With no ranking yet, the text fields keep whatever they already show.
        if (damageStatisticComponent.damageStatistic == null) return;

        int nickLength = 5;

        int count = damageStatisticComponent.damageStatistic.Length;
        // Fills one slot per Names entry, so Damages must hold at least as many. Slots past the
        // ranking length are blanked: 3 entries in 5 slots leave the last two empty.
        for (int i = 0; i < Names.Count; i++)
        {
            if (i < count)
            {
                string nick = damageStatisticComponent.damageStatistic[i].nick;
                // Names longer than six characters are cut to their first six.
                nick = nick.Length > nickLength ? nick.Substring(0, 6) : nick;
                Names[i].text = string.Format("{0}. {1}", damageStatisticComponent.damageStatistic[i].Rank, nick);
                // The int cast drops the fraction, so 1234.9 damage shows as "1234".
                Damages[i].text = ((int)damageStatisticComponent.damageStatistic[i].BossDamage).ToString();
                // The player's entry is found by reference to their own component.
                Color color = damageStatisticComponent.damageStatistic[i] == myDamageCompoent ? ColorMe : Color.white;
                Names[i].color = color;
                Damages[i].color = color;
            }
            else
            {
                Names[i].text = "";
                Damages[i].text = "";
            }
        }
    }

    void OnMyDamageChange(object[] obj)
    {
        MyName.text = string.Format("{0}. {1}", myDamageCompoent.Rank, battleData.playerInfo.nick);
        MyDamage.text = ((int)myDamageCompoent.BossDamage).ToString();
    }
}
