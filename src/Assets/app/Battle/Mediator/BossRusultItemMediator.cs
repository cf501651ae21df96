/*
 * Renders one row of the boss result list: rank and shortened name, damage, and the box and
 * fragment rewards for that rank. The row gets a different tint and background when it is the
 * player's own. Its TextExposureAction children are registered with the system at init, and
 * DoAction passes one delay to all of them so the row's texts flash together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossRusultItemMediator : BaseMediator, ExposureAction
{
    [SerializeField]
    private Image Bg;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Damage;
    [SerializeField]
    private TextExposureAction[] TextExposures;

    public Image box;
    public Text boxCount;
    public Image fragmentBg;
    public Image fragmentIcon;
    public Text fragmentCount;

    Color myColor = new Color(255f / 255f, 234f / 255f, 58f / 255f);
    Color otherColor = new Color(225f / 255f, 225f / 255f, 225f / 255f);



    BattleData battleData;
    [SerializeField]
    Sprite bgMe;
    [SerializeField]
    Sprite bgOther;
    DamageStatisticSelementComponent damageStatisticSelement;

    override public IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        for (int i = 0; i < TextExposures.Length; i++)
        {
            system.AddMediator(TextExposures[i]);
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    public void SetData(DamageStatisticSelementComponent damageStatisticSelement)
    {
        this.damageStatisticSelement = damageStatisticSelement;

        // The own row is found by reference to the player's DamageStatisticSelementComponent.
        bool isMe = damageStatisticSelement == battleData.playerInfo.GetComponent<DamageStatisticSelementComponent>();
        Bg.overrideSprite = isMe ? bgMe : bgOther;
        // Names longer than six characters are cut to their first six.
        string nick = damageStatisticSelement.nick.Length > 5 ? damageStatisticSelement.nick.Substring(0, 6) : damageStatisticSelement.nick;
        Name.text = string.Format("{0}.{1}", damageStatisticSelement.Rank, nick);
        Name.color = isMe ? myColor : otherColor;
        // The int cast drops the fraction of the damage.
        Damage.text = ((int)damageStatisticSelement.BossDamage).ToString();
        Damage.color = isMe ? myColor : otherColor;

        // Reward entries are looked up by rank. The config must list at least two rewards and two
        // counts: the first is shown as a box with its icon and count, the second as a fragment
        // with a quality background.
        int rank = damageStatisticSelement.Rank;
        List<int> rewards = app.configData.bossRankConfigs[rank].Rewards;
        List<int> nums = app.configData.bossRankConfigs[rank].Nums;

        var config = app.configData.itemConfig[rewards[0]];
        box.overrideSprite = app.assetSystem.LoadItemIconAsset(config.Icon);
        boxCount.text = nums[0].ToString();
        boxCount.color = isMe ? myColor : otherColor;


        config = app.configData.itemConfig[rewards[1]];
        fragmentBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(config.Quality);
        fragmentIcon.overrideSprite = app.assetSystem.LoadItemIconAsset(config.Icon);
        fragmentCount.text = nums[1].ToString();
        fragmentCount.color = isMe ? myColor : otherColor;
    }

    public void DoAction(float delayTime)
    {
        for (int i = 0; i < TextExposures.Length; i++)
        {
            TextExposures[i].DoAction(delayTime);
        }
    }
}
