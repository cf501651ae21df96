/*
 * Fills one row of the battle ranking list from an entity's CurrentAttributeComponent. It sets a
 * background chosen by whether the entity is the player, a badge sprite for top ranks or a plain
 * number for the rest, the nick and the kill count. DoInit must run before setData, because
 * setData reads the BattleData cached there.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattleRankItemMediator : BaseMediator
{
    [SerializeField] private Image Bg;
    [SerializeField] private Image RankIcon;
    [SerializeField] private Text RankTxt;
    [SerializeField] private Text RoleName;
    [SerializeField] private Text Count;

    private BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = stageData as BattleData;
        return base.DoInit();
    }

    public void setData(BattleEntity data, bool isBottom = false)
    {
        CurrentAttributeComponent attribute = data.GetComponent<CurrentAttributeComponent>();
        // When isBottom is true the background sprite keeps whatever it already shows.
        if (isBottom == false)
        {
            Bg.overrideSprite = app.assetSystem.LoadBattleSpriteAsset(battleData.IsPlayer(data)? "gezi2" : "gezi1");
        }
        
        // A rank value of 3 or less shows the badge and hides the number text; rank 2, for
        // example, loads the sprite "jiaobiao_no2".
        RankIcon.gameObject.SetActive(attribute.Rank <= 3);
        if (attribute.Rank <= 3)
        {
            RankIcon.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("jiaobiao_no" + attribute.Rank);
        }

        RankTxt.gameObject.SetActive(attribute.Rank > 3);
        RankTxt.text = attribute.Rank.ToString();

        RoleName.text = data.nick;
        Count.text = attribute.killCount.ToString();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
