/*
 * Fills one reward slot of the results panel. setData picks the item, icon, quality background and
 * amount, and DoStop destroys the slot's object. For dan rewards it labels the slot with the dan
 * name. When the given reward's state is true, it switches to the next dan's reward (config ID one
 * above the user's Dan) and shows the mask, or hides the whole slot when no next dan exists.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattleResultRewardMediator : BaseMediator
{
    public Image NewAd;
    
    [Tooltip("物品底图")]
    public Image ImgBg;

    [Tooltip("物品图片")]
    public Image ImgIcon;

    [Tooltip("物品名称")]
    public Text ItemName;
    
    [Tooltip("物品数量")]
    public Text TextNum;

    public GameObject ItemMask;
    public override IPromise DoInit()
    {
      return base.DoInit();  
    }

    public void setData(ItemType type,DanRewardInfo danRewardInfo,System.Numerics.BigInteger rewardNum, int index,int quality,bool isAd = false,bool rewarded = false)
    {
        if (danRewardInfo != null)
        {
            if (danRewardInfo.state == false)
            {
                ItemName.text =  "段位达到"+danRewardInfo.config.Name +"领取";
            }
            else
            {
                ItemMask.SetActive(false);
                if (app.appData.danRewardData.list.Count > app.appData.userInfo.Dan)
                {
                    danRewardInfo = app.appData.danRewardData.list.Find((DanRewardInfo reward) =>
                    {
                        return reward.config.ID == app.appData.userInfo.Dan + 1 ;
                    });
                    ItemName.text =  "段位达到"+danRewardInfo.config.Name +"领取";
                    ItemName.gameObject.SetActive(true);
                    ItemMask.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
        
        System.Numerics.BigInteger num = rewardNum;
        // Without dan info, index itself is the item config id; with it, index picks from the
        // items of the possibly replaced dan reward.
        int itemId = danRewardInfo != null ? danRewardInfo.config.Items[index] : index;
        NewAd.transform.gameObject.SetActive(isAd);
        ItemConfig itemConfig = app.configData.itemConfig[itemId];
        // A quality of 0 keeps the existing background.
        if (quality != 0)
        {
            ImgBg.sprite = app.assetSystem.LoadItemQualityBgAsset(quality);
        }
        ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        TextNum.text = BigNumUtils.ToString(num,2);
        // Amounts of 0 or 1 show no number.
        TextNum.gameObject.SetActive( num > 1);
        ImgIcon.gameObject.transform.localScale= UIConfig.GetItemScale(itemConfig.Type);
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Object.Destroy(gameObject);
        return base.DoStop();
    }
}
