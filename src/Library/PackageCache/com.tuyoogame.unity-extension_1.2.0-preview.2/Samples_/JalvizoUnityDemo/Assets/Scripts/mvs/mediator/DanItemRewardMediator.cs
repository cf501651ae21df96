/*
 * Shows one reward item of a dan entry. setData reads Items and Nums at the given index, so index
 * must be within both lists, and it masks the slot once the entry's reward is claimed.
 */
using UnityEngine;
using RSG;
using UnityEngine.UI;
using System.Numerics;

public class DanItemRewardMediator : BaseMediator
{
    public Sprite[] coinAndDiamonds = new Sprite[2];
    public Image ItemIcon;
    public Text ItemNum;
    public GameObject ItemMask;

    private DanRewardInfo itemData;
    private int rewardType;
    private int checkLength;
    private int index;
    public override IPromise DoInit()
    {
        return base.DoInit();
    }
    public void setData(DanRewardInfo data,int index)
    {
        this.index = index;
        itemData = data;
        // The mask follows state only when setData runs; nothing here redraws it on later changes.
        ItemMask.SetActive(data.state);
        var itcfg = app.configData.itemConfig[data.config.Items[index]];
        ItemIcon.sprite = app.assetSystem.LoadItemIconAsset(itcfg.Icon);
        ItemNum.text = $"{data.config.Nums[index]}";
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }
}
