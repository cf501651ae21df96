/*
 * Shows the player's dan icon, name and up to five stars. It animates star and dan changes when
 * FightUIData sends "add-star", "remove-star", "add-dan" or "remove-dan". Each animation is a
 * chain of DelayActions registered with the update system. Every event, and DoStop, first calls
 * ClearActions to unregister the pending ones. RefreshDanStar is the shared step that redraws from
 * app.appData.userInfo. The static Get...Time methods return the sum of each chain's step times.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;

public class BattleMedalEffect : BaseMediator
{
    public GameObject m_StarContainer;
    public GameObject m_StarGrid;
    public List<Image> m_StarList;
    public Image m_StarBig;
    public Text m_TextRank;
    /// <summary>
    /// Index 0 is the earned-star sprite and index 1 the empty-star sprite, as RefreshDanStar uses
    /// them.
    /// </summary>
    public Sprite[] m_StateStars;

    //龙骨动画
    private bool isAddStar = false;//是否触发增加星星
    public UnityArmatureComponent m_CaiDaiArmature;
    public bool isPlayArmatrue = false;//是否播放过彩带动画

    FightUIData fightUIData;
    /// <summary>
    /// Slots for the current chain's pending steps. ClearActions unregisters and clears each one
    /// that is set.
    /// </summary>
    DelayAction action1;
    DelayAction action2;
    DelayAction action3;

    /// <summary>
    /// The delays add up, so add-star steps fire at 0.1s, 1.1s and 1.6s.
    /// </summary>
    static float addStartTime_1 = 0.1f;
    static float addStartTime_2 = 1.0f;
    static float addStartTime_3 = 0.5f;

    /// <summary>
    /// Remove-star steps fire at 0.1s and 1.1s.
    /// </summary>
    static float removeStartTime_1 = 0.1f;
    static float removeStartTime_2 = 1.0f;

    /// <summary>
    /// Add-dan steps fire at 0.1s, 0.6s and 1.6s.
    /// </summary>
    static float addDanTime_1 = 0.1f;
    static float addDanTime_2 = 0.5f;
    static float addDanTime_3 = 1.0f;

    /// <summary>
    /// Remove-dan steps fire at 0.1s and 0.6s.
    /// </summary>
    static float removeDanTime_1 = 0.1f;
    static float removeDanTime_2 = 0.5f;

    /// <summary>
    /// SetTempStarPos moves tempStar onto a star slot. addStar and removeStar are the effect
    /// objects shown during the add and remove animations.
    /// </summary>
    [SerializeField]
    RectTransform tempStar;
    [SerializeField]
    GameObject addStar;
    [SerializeField]
    GameObject removeStar;

    public override RSG.IPromise DoInit()
    {
        // Uses only app data, so it can run before systemData is read.
        RefreshDanStar();

        fightUIData = this.systemData as FightUIData;
        regist(fightUIData, "add-star", this.AddStar);
        regist(fightUIData, "remove-star", this.RemoveStar);
        regist(fightUIData, "add-dan", this.AddDan);
        regist(fightUIData, "remove-dan", this.RemoveDan);

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        this.ClearActions();
        return base.DoStop();
    }

    void ClearActions()
    {
        if (action1 != null)
        {
            app.updateSystem.unregist(action1);
            action1 = null;
        }

        if (action2 != null)
        {
            app.updateSystem.unregist(action2);
            action2 = null;
        }

        if (action3 != null)
        {
            app.updateSystem.unregist(action3);
            action3 = null;
        }
    }

    /// <summary>
    /// Looks up the current dan's config. It shows config.Star of the five slots and fills the
    /// first DanStar of them. Example: Star 3 and DanStar 2 give slots 0–2 visible, 0–1 earned, 2
    /// empty, and 3–4 hidden. m_StarList needs at least five entries.
    /// </summary>
    public void RefreshDanStar()
    {
        var danReward = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        m_StarBig.sprite = app.assetSystem.LoadDanIconAsset(danReward.config.Icon, false);
        m_TextRank.text = danReward.config.Name;
        for (int i = 0; i < 5; i++)
        {
            if (i < danReward.config.Star)
            {
                m_StarList[i].gameObject.SetActive(true);
            }
            else
            {
                m_StarList[i].gameObject.SetActive(false);
            }
            if (i < app.appData.userInfo.DanStar)
            {
                m_StarList[i].overrideSprite = m_StateStars[0];
            }
            else
            {
                m_StarList[i].overrideSprite = m_StateStars[1];
            }
        }
    }

    public static float GetAddStartTime()
    {
        return addStartTime_1 + addStartTime_2 + addStartTime_3;
    }

    /// <summary>
    /// The effect goes on slot DanStar-1, the newly filled star, so userInfo must already hold the
    /// raised count. With DanStar 0 no effect is shown. The stars are redrawn at 1.1s and the
    /// effect is hidden at 1.6s.
    /// </summary>
    void AddStar(object[] obj)
    {
        this.ClearActions();

        float delayStart = addStartTime_1;
        //闪烁一下，等特效播放
        action1 = new DelayAction(delayStart, () =>
        {
            var danReward = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            if (app.appData.userInfo.DanStar != 0)
            {
                this.SetTempStarPos(app.appData.userInfo.DanStar - 1);
                addStar.SetActive(true);
            }

        });
        app.updateSystem.regist(action1);

        //刷新星星
        delayStart += addStartTime_2;
        action2 = new DelayAction(delayStart, () =>
        {
            this.RefreshDanStar();
        });
        app.updateSystem.regist(action2);

        //隐藏动画
        delayStart += addStartTime_3;
        action3 = new DelayAction(delayStart, () =>
        {
            this.addStar.SetActive(false);
        });
        app.updateSystem.regist(action3);

    }

    public static float GetRemoveStartTime()
    {
        return removeStartTime_1 + removeStartTime_2;
    }

    /// <summary>
    /// The effect goes on slot DanStar, the star just lost, given the lowered count. The redraw
    /// happens in the same first step.
    /// </summary>
    void RemoveStar(object[] obj)
    {
        this.ClearActions();

        float delayStart = removeStartTime_1;
        //闪烁一下，等特效播放
        action1 = new DelayAction(delayStart, () =>
        {
            var danReward = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            this.SetTempStarPos(app.appData.userInfo.DanStar);
            removeStar.SetActive(true);
            this.RefreshDanStar();
        });
        app.updateSystem.regist(action1);


        delayStart += removeStartTime_2;
        //隐藏
        action2 = new DelayAction(delayStart, () =>
        {
            removeStar.SetActive(false);
        });
        app.updateSystem.regist(action2);
    }

    public static float GetAddDanTime()
    {
        return addDanTime_1 + addDanTime_2 + addDanTime_3;
    }

    /// <summary>
    /// danReward is captured when the event fires. Step one shows the new dan with every star
    /// empty, step two puts the effect on slot 0, and step three redraws and hides it.
    /// </summary>
    void AddDan(object[] obj)
    {
        this.ClearActions();

        var danReward = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);

        float delayStart = addDanTime_1;
        action1 = new DelayAction(delayStart, () =>
        {
            m_StarBig.sprite = app.assetSystem.LoadDanIconAsset(danReward.config.Icon, false);
            m_TextRank.text = danReward.config.Name;
            for (int i = 0; i < 5; i++)
            {
                if (i < danReward.config.Star)
                {
                    m_StarList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_StarList[i].gameObject.SetActive(false);
                }
                m_StarList[i].overrideSprite = m_StateStars[1];
            }
        });
        app.updateSystem.regist(action1);

        //刷新位置
        delayStart += addDanTime_2;
        action2 = new DelayAction(delayStart, () =>
        {
            this.SetTempStarPos(0);
            addStar.SetActive(true);
        });
        app.updateSystem.regist(action2);

        delayStart += addDanTime_3;
        action3 = new DelayAction(delayStart, () =>
        {
            this.RefreshDanStar();
            addStar.SetActive(false);
        });
        app.updateSystem.regist(action3);
    }

    public static float GetRemoveDanTime()
    {
        return removeDanTime_1 + removeDanTime_2;
    }

    void RemoveDan(object[] obj)
    {
        this.ClearActions();

        var danReward = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);

        float delayStart = removeDanTime_1;
        action1 = new DelayAction(delayStart, () =>
        {
            // A full count (DanStar equal to the config's Star) puts the effect on slot 0. Any
            // other count puts it on slot DanStar. All stars are drawn empty until the redraw at
            // 0.6s.
            if (app.appData.userInfo.DanStar == danReward.config.Star)
            {
                this.SetTempStarPos(0);
                removeStar.SetActive(true);
            }
            else
            {
                this.SetTempStarPos(app.appData.userInfo.DanStar);
                removeStar.SetActive(true);
            }
            for (int i = 0; i < 5; i++)
            {
                m_StarList[i].overrideSprite = m_StateStars[1];
            }
        });
        app.updateSystem.regist(action1);

        //刷新星星
        delayStart += removeDanTime_2;
        action2 = new DelayAction(delayStart, () =>
        {
            this.RefreshDanStar();
        });
        app.updateSystem.regist(action2);
    }

    /// <summary>
    /// Adds the slot's localPosition to its parent's anchoredPosition, giving the slot's place in
    /// the parent's coordinate space. index must lie within m_StarList.
    /// </summary>
    [ContextMenu("test")]
    void SetTempStarPos(int index)
    {
        Vector2 localPosition = m_StarList[index].rectTransform.localPosition;
        tempStar.anchoredPosition = (localPosition
            + m_StarList[index].transform.parent.GetComponent<RectTransform>().anchoredPosition);

    }
}
