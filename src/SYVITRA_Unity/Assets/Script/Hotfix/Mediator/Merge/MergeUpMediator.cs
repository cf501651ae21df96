/*
 * Shows the merge upgrade offer for a tapped slot, whose SlotInfo arrives as systemData. setData
 * displays the slot's current weapon, then rewrites the slot's item to the higher offer,
 * MergeLevel - 2 + 10000, and shows that weapon twice. Watching a rate video ad sends MergeUpCmd
 * with true. Continuing resets the item to MergeLevel - 4 + 10000 and sends MergeUpCmd with false.
 * Either choice removes the system.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SYVITRA
{
    //合成升级界面
    public class MergeUpMediator : BaseMediator
    {
        [SerializeField]
        private Text DescTxt;
        [SerializeField]
        private GameObject content;
        [SerializeField]
        private Button btnUp;
        [SerializeField]
        private Button btnContinue;
        [SerializeField]
        private Text TxtContinue;
        [SerializeField]
        private Image ImgWeaponBg0;
        [SerializeField]
        private Image ImgWeaponBg1;
        [SerializeField]
        private Image ImgWeaponBg2;
        [SerializeField]
        private Image ImgWeapon0;
        [SerializeField]
        private Image ImgWeapon1;
        [SerializeField]
        private Image ImgWeapon2;
        [SerializeField]
        private Text TxtweaponName0;
        [SerializeField]
        private Text TxtweaponName1;
        [SerializeField]
        private Text TxtweaponName2;
        [SerializeField]
        private Image qulity0;
        [SerializeField]
        private Image qulity1;
        [SerializeField]
        private Image qulity2;
        [SerializeField]
        private Text lv0;
        [SerializeField]
        private Text lv1;
        [SerializeField]
        private Text lv2;
        private SlotInfo _slotInfo;
        public override RSG.IPromise DoInit()
        {
            _slotInfo = (SlotInfo)systemData;
            app.touchSystem.Regist(btnUp, OnBtnUpClick);
            app.touchSystem.Regist(btnContinue, OnBtnContinueClick);
            return base.DoInit();
        }

        public override RSG.IPromise DoStart()
        {
            setData(_slotInfo);
            UpdateUI();
            return base.DoStart();
        }

        public void setData(SlotInfo slotInfo)
        {
            // Works on the record in mergeData.slots at the info's index, and _slotInfo is
            // replaced by that record so both buttons act on it.
            var nextSlot = app.appData.mergeData.slots[slotInfo.index];
            var itemconfig = app.configData.itemConfig[nextSlot.propItemInfo.PropId];
            ImgWeapon0.sprite = app.assetSystem.LoadItemIconAsset(itemconfig.Icon);
            ImgWeaponBg0.sprite = app.assetSystem.LoadItemQualityBgAsset(itemconfig.Quality);
            qulity0.sprite = app.assetSystem.LoadItemQualityAsset(itemconfig.Quality);
            lv0.text = (nextSlot.propItemInfo.PropId - 10000).ToString() + "级";
            TxtweaponName0.text = itemconfig.Name;

            // The slot record changes before the player chooses: at MergeLevel 10 it becomes
            // 10008, and Continue later resets it to 10006.
            var upPropId = app.appData.mergeData.MergeLevel - 2 + 10000;
            nextSlot.propItemInfo.PropId = upPropId;
            nextSlot.propItemInfo.config = app.configData.itemConfig[upPropId];
            nextSlot.time = 0;

            _slotInfo = nextSlot;
            // Uses the player's own weapon entry when one exists; otherwise ItemUtils.CreateItem
            // builds one so its icon, name and quality can be read.
            var itemdata = app.appData.itemData.GetWeaponById(nextSlot.propItemInfo.PropId);
            if (itemdata == null)
            {
                itemdata = ItemUtils.CreateItem(app, nextSlot.propItemInfo.PropId, 1);
            }

            itemconfig = app.configData.itemConfig.Values.ToList().Find((item) =>
            {
                return item.ID == nextSlot.propItemInfo.PropId;
            });
            ImgWeapon1.sprite = app.assetSystem.LoadItemIconAsset(itemdata.config.Icon);
            ImgWeapon2.sprite = app.assetSystem.LoadItemIconAsset(itemdata.config.Icon);
            TxtweaponName1.text = itemdata.config.Name;
            TxtweaponName2.text = itemdata.config.Name;
            ImgWeaponBg1.sprite = app.assetSystem.LoadItemQualityBgAsset(itemdata.config.Quality);
            ImgWeaponBg2.sprite = app.assetSystem.LoadItemQualityBgAsset(itemdata.config.Quality);
            qulity1.sprite = app.assetSystem.LoadItemQualityAsset(itemdata.config.Quality);
            qulity2.sprite = app.assetSystem.LoadItemQualityAsset(itemdata.config.Quality);
            lv1.text = (_slotInfo.propItemInfo.PropId - 10000).ToString() + "级";
            lv2.text = (_slotInfo.propItemInfo.PropId - 10000).ToString() + "级";
        }
        private void OnBtnUpClick() {
            // gameConfig[107] supplies the rate passed to PlayRateVideoAd, and only a finished ad
            // grants the upgrade.
            var rate = app.configData.gameConfig[107].Value;
            app.adSystem.PlayRateVideoAd(rate, 1, (isOver, adType) =>
            {
                if (isOver)
                {
                    GetUpReward();
                }
            });
        }
        void GetUpReward()
        {
            app.cpsSystem.EventRequest("13003", "1");
            new MergeUpCmd(app).Send(_slotInfo, true);
            stage.RemoveBean(system);
        }
        private void OnBtnContinueClick() {
            // Restores the lower weapon id that was in place before the offer, for example 10006
            // at level 10.
            int propId = app.appData.mergeData.MergeLevel - 4 + 10000;
            _slotInfo.propItemInfo.PropId = propId;
            _slotInfo.propItemInfo.config = app.configData.itemConfig[propId];
            _slotInfo.time = 0;

            new MergeUpCmd(app).Send(_slotInfo, false);
            stage.RemoveBean(system);
            app.cpsSystem.EventRequest("13002", "1");
        }

        private void UpdateUI()
        {
            // Shows the offered weapon's level, PropId - 10000, in enlarged coloured rich text.
            DescTxt.text = $"立即获得两把<size=48><color=#fed734>{_slotInfo.propItemInfo.PropId - 10000}</color></size>级武器";

        }

        public override RSG.IPromise DoStop()
        {
            Destroy(gameObject);
            return base.DoStop();
        }
    }
}
