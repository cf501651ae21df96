/*
 * Builds a debug panel whose buttons change player data, battle state or the static GMConfig
 * settings directly. DoInit hides the panel and adds one listener per button. The user-info and
 * item handlers commit the object they change, and the item handler also sends save commands. The
 * battle handlers act only when the current stage data is a BattleData. DoStop destroys the
 * panel's GameObject before the base stop runs.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System;

public class GMMediator : BaseMediator
{
    public Button BtnGM;
    public GameObject panel;
    public Button BtnLevel;
    public Button BtnDiamond;
    public Button BtnAiWeapon;
    public Button BtnEquip;
    public Button BtnSkill;
    public Button BtnKill;
    public Button BtnExp;
    public Button BtnAI;
    public Button BtnAICount;
    public Button BtnAICareer;
    public Text Career;
    public Button BtnDan;
    public InputField inputWeapon;
    public InputField inputEquip;
    public InputField inputSkill;
    public InputField inputAICount;
    
    public Button BtnClearData;
    public Button BtnRole;
    public Button BtnWeaponSkin;

    public override IPromise DoInit()
    {
        // The panel starts hidden on every init, and the BtnGM listener below flips it based on
        // its current activeSelf state.
        panel.SetActive(false);
        //GM
        BtnGM.onClick.AddListener(() =>
        {
            if (panel.activeSelf)
            {
                panel.SetActive(false);
            }
            else
            {
                panel.SetActive(true);
            }
        });
        //玩家等级
        BtnLevel.onClick.AddListener(() =>
        {
            app.appData.userInfo.level += 1;
            app.appData.userInfo.commit();
        });
        //钻石
        BtnDiamond.onClick.AddListener(() =>
        {
            app.appData.userInfo.diamonds += 1000;
            app.appData.userInfo.commit();
        });
        //ai带的武器
        BtnAiWeapon.onClick.AddListener(() =>
        {
            // There is no empty check here, so empty or non-numeric text makes int.Parse throw a
            // FormatException and GMConfig.AI_WEAPON keeps its old value.
            GMConfig.AI_WEAPON = int.Parse(inputWeapon.text);
        });
        //获取装备
        BtnEquip.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(inputEquip.text))
            {
                // The text must hold at least three comma-separated integers. The first is the
                // config id, and the second and third are passed to CreateItem after the fixed 1.
                // Fewer parts throw IndexOutOfRangeException.
                var items = inputEquip.text.Split(',');
                var item = ItemUtils.CreateItem(app, int.Parse(items[0]), 1, int.Parse(items[1]), int.Parse(items[2]));
                // Equipment is always added as a new item. Any other type is merged into an
                // existing item with the same config id when one exists.
                if (item.config.Type == ItemType.Equip)
                {
                    app.appData.itemData.AddItem(item);
                }
                else
                {
                    var _item = app.appData.itemData.GetItemByConfigId(item.config.ID);
                    if (_item != null)
                    {
                        _item.count += item.count;
                        _item.commit();
                    }
                    else if (item.config.Type == ItemType.Fragment)
                    {
                        // A fragment with no existing item is never stored as an item. Instead,
                        // its count is added to the fragment total of each role listed in
                        // config.Param, ids with no role are skipped, and the role data is saved.
                        for (int j = 0; j < item.config.Param.Count; j++)
                        {
                            var role = app.appData.roleData.GetRoleInfoById(item.config.Param[j]);
                            if (role != null)
                            {
                                role.fragment += item.count;
                                role.commit();
                            }
                        }
                        new SaveRoleInfoCmd(app).Send();
                    }
                    else
                    {
                        app.appData.itemData.AddItem(item);
                    }
                }

                // The item data is committed and saved on every non-empty input, including the
                // fragment branch where itemData did not change.
                app.appData.itemData.commit();
                new SaveItemInfoCmd(app).Send();
            }
        });
        //技能
        BtnSkill.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(inputSkill.text))
            {
                // The current stage data must be a BattleData; otherwise the as-cast gives null
                // and reading playerInfo throws.
                new AddWeaponCmd(app).Send((app.Stage.stageData as BattleData).playerInfo, int.Parse(inputSkill.text));
            }
        });

        BtnKill.onClick.AddListener(() =>
        {
            // Ends the battle as a win. Every box and every living AI player gets hp 0. Each AI
            // that is killed gets Rank enemyCount + 1 before enemyCount drops. With 3 enemies
            // left, the kills get ranks 4, 3 and 2, and the player is set to rank 1.
            var battleData = stage.stageData as BattleData;
            if (battleData != null)
            {
                battleData.entityComponent.boxes.ForEach((BoxEntity player) =>
                {
                    player.GetComponent<CurrentAttributeComponent>().hp = 0;
                    player.GetComponent<CurrentAttributeComponent>().commit();
                });
                battleData.entityComponent.players.ForEach((BattleEntity player) =>
                {
                    // AI players that are already dead keep their earlier rank and do not lower
                    // enemyCount.
                    if (player.aIConfig != null && player.GetComponent<CurrentAttributeComponent>().IsAlive)
                    {
                        player.GetComponent<CurrentAttributeComponent>().hp = 0;
                        player.GetComponent<CurrentAttributeComponent>().commit();
                        player.GetComponent<CurrentAttributeComponent>().Rank = battleData.mapInfo.enemyCount + 1;
                        battleData.mapInfo.enemyCount--;
                    }
                });
                battleData.Ranking = 1;
                battleData.playerInfo.GetComponent<CurrentAttributeComponent>().Rank = 1;
                // The GameOver state and rank 1 are committed before the win action is added to
                // the player.
                battleData.state = GameState.GameOver;
                battleData.commit();
                battleData.playerInfo.AddAction(new PlayWinAction(battleData, battleData.playerInfo, 5));
            }
        });

        BtnExp.onClick.AddListener(() =>
        {
            var battleData = stage.stageData as BattleData;
            if (battleData != null)
            {
                CurrentAttributeComponent attribute = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
                // Adding a full maxExp makes the level-up branch run whenever exp was not
                // negative, and the old remainder survives. For example, exp 30 of 100 becomes
                // 130, then 30 at the next level.
                attribute.exp += attribute.maxExp;
                if (attribute.exp >= attribute.maxExp)
                {
                    attribute.level += 1;
                    attribute.exp -= attribute.maxExp;
                    // The new maxExp is gameConfig[12] plus (level - 1) times gameConfig[13]. With
                    // values 100 and 20, reaching level 3 gives 140.
                    attribute.maxExp = app.configData.gameConfig[12].Value + (attribute.level - 1) * app.configData.gameConfig[13].Value;
                    //升级特效
                    battleData.playerInfo.PlayerFollowFx("Battle/Prefabs/SpecialEffects/16_FX_YD_shengji", 10);
                    battleData.playerInfo.commit();
                    attribute.SkillCount++;
                    attribute.commit();

                    new GetSelectWeaponsCmd(app).Send(battleData.playerInfo, battleData);
                }
                // The attribute is committed again whether or not the level-up branch ran.
                battleData.playerInfo.GetComponent<CurrentAttributeComponent>().commit();
            }
        });
        //Ai行为
        BtnAI.onClick.AddListener(() =>
        {
            var battleData = stage.stageData as BattleData;
            if (battleData != null)
            {
                battleData.entityComponent.players.ForEach((BattleEntity player) =>
                {
                    if (player.aIConfig != null)
                    {
                        // Only players with an aIConfig are changed. Nothing is committed after
                        // clearing the field.
                        player.behaviorTree = null;
                    }
                });
            }
        });

        BtnDan.onClick.AddListener(() =>
        {
            // Dan is capped at the number of entries in danRewardData.list. With 10 entries, Dan 9
            // becomes 10, and any later press keeps it at 10.
            if (app.appData.userInfo.Dan >= app.appData.danRewardData.list.Count)
            {
                app.appData.userInfo.Dan = app.appData.danRewardData.list.Count;
            }
            else
            {
                app.appData.userInfo.Dan++;
            }
            app.appData.userInfo.commit();
        });

        BtnAICareer.onClick.AddListener(() =>
        {
            // Cycles None, Warrior, Wizard, Archer, then back to Warrior, so None is never
            // returned to. Any other CareerType leaves both GMConfig and the label unchanged.
            if (GMConfig.AI_Career == CareerType.None)
            {
                GMConfig.AI_Career = CareerType.Warrior;
                Career.text = "AI-战士";
            }
            else if (GMConfig.AI_Career == CareerType.Warrior)
            {
                GMConfig.AI_Career = CareerType.Wizard;
                Career.text = "AI-法师";
            }
            else if (GMConfig.AI_Career == CareerType.Wizard)
            {
                GMConfig.AI_Career = CareerType.Archer;
                Career.text = "AI-弓手";
            }
            else if (GMConfig.AI_Career == CareerType.Archer)
            {
                GMConfig.AI_Career = CareerType.Warrior;
                Career.text = "AI-战士";
            }

        });

        BtnAICount.onClick.AddListener(() =>
        {
            // Empty text is ignored, but non-numeric text still makes int.Parse throw.
            if (!string.IsNullOrEmpty(inputAICount.text))
            {
                GMConfig.AI_COUNT = int.Parse(inputAICount.text);
            }
        });

        BtnClearData.onClick.AddListener(() =>
        {
            // Deletes all PlayerPrefs keys and writes at once. The in-memory appData objects are
            // not reset here.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        });

        BtnRole.onClick.AddListener(() =>
        {
            // Sets status 2 on each role in memory only; no commit or save command follows.
            for (int i = 0; i < app.appData.roleData.roles.Count; i++)
            {
                app.appData.roleData.roles[i].status = 2;
            }
        });

        BtnWeaponSkin.onClick.AddListener(() =>
        {
            // Sets state 1 on each skin in every key's list, also in memory only with no commit.
            foreach (var key in app.appData.weaponSkinData.weaponSkins.Keys)
            {
                for (int i = 0; i < app.appData.weaponSkinData.weaponSkins[key].Count; i++)
                {
                    app.appData.weaponSkinData.weaponSkins[key][i].state = 1;
                }
            }
        });

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Destroys this mediator's GameObject, then runs the base stop.
        Destroy(gameObject);
        return base.DoStop();
    }


}
