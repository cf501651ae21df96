/*
 * Runs the boss battle result screen. It lists every damage-statistic entry as a
 * BossRusultItemMediator row, shows the reward for the player's rank, and on the button requests
 * the reward and then hands off to the lobby. Row texts flash only on START_RESULT_ACTION. If the
 * player has drops, the plunder result screen opens on top first and its close raises that event;
 * otherwise the animation starts at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossRusultMediator : BaseMediator
{
    public RectTransform Content;
    public GameObject ItemPrefab;

    BattleData battleData;

    public Image box;
    public Text boxCount;
    public Image fragmentBg;
    public Image fragmentIcon;
    public Text fragmentCount;

    public Button btn;

    DamageStatisticSelementComponent damageStatisticSelement;

    FightUIData fightUIData;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        fightUIData = (FightUIData)stage.GetBean<FightUISystem>().systemData;
        regist(fightUIData, FightUIData.START_RESULT_ACTION, StartAction);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        damageStatisticSelement = battleData.playerInfo.GetComponent<DamageStatisticSelementComponent>();
        // The event code is 51004 plus the player's rank, so rank 1 sends "51005".
        app.cpsSystem.EventRequest((51004 + damageStatisticSelement.Rank).ToString(), "1");

        app.touchSystem.Regist(btn, GetReward);
        UpdateList();
        UpdateMyReward();

        // With drops, the flash waits until the plunder screen closes and raises
        // START_RESULT_ACTION.
        if (battleData.playerInfo.drops.Count > 0)
        {
            stage.AddSystem(new BattleResultPlunderSystem());
        }
        else
        {
            StartAction(null);
        }

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    void OnCloseClick()
    {
        stage.RemoveBean(system);
    }

    void UpdateList()
    {
        RectTransform item;
        // Unparents any existing rows so only the rows built here are children.
        Content.DetachChildren();
        DamageStatisticSelementComponent[] damageStatistic = battleData.damageStatisticComponent.damageStatistic;
        for (int i = 0; i < damageStatistic.Length; i++)
        {
            item = Instantiate(ItemPrefab).GetComponent<RectTransform>();

            var mediator = item.GetComponent<BossRusultItemMediator>();
            system.AddMediator(mediator);
            mediator.SetData(damageStatistic[i]);
            mediator.transform.SetParent(Content);
            // Unit scale is set after parenting because SetParent keeps world scale.
            mediator.transform.localScale = Vector3.one;
        }
    }


    void StartAction(object[] obj)
    {
        // Each row starts 0.1 s after the one above it, so the fourth row, index 3, waits 0.3 s.
        // Children without the row mediator are skipped but still advance the delay.
        int count = Content.childCount;
        for (int i = 0; i < count; i++)
        {
            BossRusultItemMediator mediator = Content.GetChild(i).GetComponent<BossRusultItemMediator>();
            if (mediator != null)
            {
                mediator.DoAction(i * 0.1f);
            }
        }
    }

    void UpdateMyReward()
    {
        int rank = damageStatisticSelement.Rank;
        List<int> rewards = app.configData.bossRankConfigs[rank].Rewards;
        List<int> nums = app.configData.bossRankConfigs[rank].Nums;

        var config = app.configData.itemConfig[rewards[0]];
        box.overrideSprite = app.assetSystem.LoadItemIconAsset(config.Icon);
        boxCount.text = nums[0].ToString();


        config = app.configData.itemConfig[rewards[1]];
        fragmentBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(config.Quality);
        fragmentIcon.overrideSprite = app.assetSystem.LoadItemIconAsset(config.Icon);
        fragmentCount.text = nums[1].ToString();
    }

    void GetReward()
    {
        var cmd = new GetBossRusultCmd(app);
        // Once the command resolves, the reward popup is added with a handler that runs the lobby
        // stage, and this result system is removed. The lobby data flags a failed battle when
        // IsWin is false.
        cmd.Send(damageStatisticSelement).Then(rewardData =>
        {
            (rewardData as RewardData).hander = () =>
            {
                LobbyStageData lobbyStageData = new LobbyStageData();

                lobbyStageData.isBattleFailed = !battleData.IsWin();

                app.RunWithStage(new LobbyStage(), lobbyStageData);

            };
            stage.AddSystem(new RewardSystem(rewardData as RewardData));

            stage.RemoveBean(system);
        });
    }
}
