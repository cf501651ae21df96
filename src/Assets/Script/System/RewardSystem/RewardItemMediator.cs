/*
 * Draws one reward cell. A role id shows the role icon and its quality background, with no count.
 * Any other id is read from itemConfig and shows its icon and count. Equipment uses the reward's
 * own quality and level, fragments use the configured quality plus a fragment marker, and other
 * items get a quality-1 label. The icon scale follows the item type.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class RewardItemMediator : BaseMediator
{
	[SerializeField]
	Image ImgBg;
	[SerializeField]
	Image ImgIcon;
	[SerializeField]
	Text TextNum;
	[SerializeField]
	Image QualityBg;
	[SerializeField]
	Image ImgQuality;      //品质词条背景
	[SerializeField]
	Text lvTxt;

    [SerializeField]
    GameObject Fragment;

	public override RSG.IPromise DoInit ()
	{
		return base.DoInit ();
	}

	public override RSG.IPromise DoStart ()
	{
		return base.DoStart ();
	}

	public override RSG.IPromise DoStop ()
	{
		return base.DoStop ();
	}

	public void SetData(RewardInfo value)
	{
        lvTxt.text = "";
        // Role ids are checked first, so an id found in roleConfig is always drawn as a role.
        if (app.configData.roleConfig.ContainsKey(value.ItemId))
        {
            RoleConfig config = app.configData.roleConfig[value.ItemId];
            ImgIcon.sprite = app.assetSystem.LoadRoleIconAsset(config.Icon);
            TextNum.text = "";
            QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(config.Quality);
            ImgQuality.gameObject.SetActive(false);
            QualityBg.gameObject.SetActive(true);
            Fragment.SetActive(false);
            ImgIcon.transform.localScale = UIConfig.GetItemScale(ItemType.Character);
        }
        else
        {
            isShowQualityBg(true);
            ItemConfig itemConfig = app.configData.itemConfig[value.ItemId];
            ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            // The count is formatted by BigNumUtils.ToString with 2 as its second argument.
            // Equipment clears it again below.
            TextNum.text = BigNumUtils.ToString(value.Count, 2);
            if (itemConfig.Type == ItemType.Equip)
            {
                QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(value.Quality);
                ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset(value.Quality);
                TextNum.text = "";
                // A level of 0 or less leaves the level text empty, while Level 5 shows "5级".
                if (value.Level > 0)
                {
                    lvTxt.text = value.Level + "级";
                }
                else
                {
                    lvTxt.text = "";
                }
            }
            else if (itemConfig.Type == ItemType.Fragment)
            {
                QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(itemConfig.Quality);
                ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset(itemConfig.Quality);
            }
            else
            {
                // Other item types keep the current QualityBg sprite and only get the quality-1
                // label.
                ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset(1);
            }
            Fragment.SetActive(itemConfig.Type == ItemType.Fragment);
            ImgIcon.transform.localScale = UIConfig.GetItemScale(itemConfig.Type);
        }
        // SetNativeSize runs after the sprite is set, so the image takes the new sprite's size
        // while the scale set above still applies.
        ImgIcon.SetNativeSize();
	}

    void isShowQualityBg(bool isShow)
    {
        QualityBg.gameObject.SetActive(isShow);
        ImgQuality.gameObject.SetActive(isShow);
    }
}
