/*
 * Drives the merge board screen. It binds each SlotMediator view to the slot record at the same
 * index in mergeData, and turns the views' drag, drop and click events into move, merge, delete
 * and unlock commands. A drag starts in InitializePotentialDrag, which records selectSlot and
 * shows a floating icon. Drop records the target in endSlot, and EndDrag then acts on the pair and
 * clears both, so Drop has to fire before EndDrag. The buy button either buys the offered weapon
 * or falls back to a rewarded ad for coins. secondUpdate counts idle calls in refreshTime and,
 * when two identical weapons exist, plays a drag hint coroutine.
 */
using DG.Tweening;
using DragonBones;
using RSG;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using UnityEngine.UI;
using static RSG.Promise;

namespace SYVITRA
{
    public class MergeMediator : BaseMediator, UpdateAble
    {
        /// <summary>
        /// Travel speed of the hint hand in playGuide, in world units per second; a 250-unit gap
        /// between slots takes 0.5 s.
        /// </summary>
        private float speed = 500f;
        public RectTransform Adapter;
        /// <summary>
        /// slots[i] shows mergeData.slots[i], and playGuide indexes this array with SlotInfo.index,
        /// so both orderings must match.
        /// </summary>
        public SlotMediator[] slots;

        [SerializeField]
        private GameObject delTips;
        [SerializeField]
        private GameObject guideTips;

        public Button buyBtn;
        public Button deleteBtn;
        public Button shopBtn;
        public Image Icon;
        public Image AdIcon;
        public Image coinIcon;
        public Text price;
        public Text TotalIncome;

        public RectTransform EffectNode;
        public GameObject EffectPrefab;

        /// <summary>
        /// Floating icon that follows the pointer during a drag. It is created from the MoveItem
        /// prefab on the first drag and then reused, with raycasts off so the drop still reaches
        /// the slot beneath it.
        /// </summary>
        private Image moveItem;

        /// <summary>
        /// Item offered by the buy button, chosen by GetBuyMaxId. It is set in DoStart through
        /// OnBuyCountChange, so buyBtnClick relies on DoStart having run.
        /// </summary>
        ItemConfig buyItem;

        /// <summary>
        /// Count of secondUpdate calls since the last drag start, drag move, drop or delete; the
        /// idle hint is checked when it reaches 30.
        /// </summary>
        private int refreshTime;

        [SerializeField]
        private DragonBones.UnityArmatureComponent armature;
        public override IPromise DoInit()
        {
            ScreenAdapter.TopAddAdapter(Adapter, -Config.NotchHeight);
            ScreenAdapter.BottomAdapter(Adapter, -Config.BannerHeight);
            app.appData.mergeData.isInBattleSence = false;
            app.touchSystem.Regist(buyBtn, buyBtnClick);
            app.touchSystem.Regist(deleteBtn, deleteBtnClick);
            app.touchSystem.Regist(shopBtn, shopBtnClick);
            // A buy-count change reselects the offered item, while a coin change only refreshes
            // the price and the coin and ad icons.
            regist(app.appData.mergeData, "buy-count-change", OnBuyCountChange);
            regist(app.appData.userInfo, UserInfo.COIND_CHANGE, OnCoinCountChange);
            //删除槽位
            deleteBtn.GetComponent<SlotMediator>().Drop += DelDrop;
            //初始化槽位
            for (int i = 0; i < slots.Length; i++)
            {
                system.AddMediator(slots[i]);
                // Requires mergeData.slots to hold at least slots.Length entries.
                slots[i].setData(app.appData.mergeData.slots[i]);
                slots[i].InitializePotentialDrag += InitializePotentialDrag;
                slots[i].Drop += Drop;
                slots[i].EndDrag += EndDrag;
                slots[i].Drag += Drag;
                slots[i].PointerClick += PointerClick;
            }

            return base.DoInit();
        }

        public override IPromise DoStart()
        {
            app.updateSystem.regist(this);
            // Fills the buy button and the income text at start instead of waiting for the first
            // event.
            OnBuyCountChange(null);
            UpdateTotal();
            return base.DoStart();
        }

        public override IPromise DoStop()
        {
            // CancelInvoke drops a pending hideTips before the object is destroyed.
            CancelInvoke();
            app.updateSystem.unregist(this);
            Destroy(gameObject);
            return base.DoStop();
        }

        void UpdateTotal()
        {
            // Shows the total income from mergeData divided by 7, formatted with two decimals,
            // followed by a per-second suffix.
            TotalIncome.text = "金币获取："+BigNumUtils.ToString(app.appData.mergeData.GetTotalIncome() / 7, 2) + "/秒";
        }
        private void OnCoinCountChange(object[] obj)
        {
            // buyItem can still be null if coins change before DoStart, so it is picked here in
            // that case.
            if (buyItem == null)
            {
                buyItem = app.configData.itemConfig[GetBuyMaxId()];
            }
            var price = app.appData.mergeData.GetCurrentPrice(buyItem.ID, buyItem.Gold);
            // Coins are stored as a string and parsed to BigInteger for each comparison. If the
            // price is affordable, the price and coin icon are shown; otherwise the free-coin
            // label and the ad icon are shown.
            if (price <= BigInteger.Parse(app.appData.userInfo.coin))
            {
                this.price.text = BigNumUtils.ToString(price,2);
                Icon.gameObject.SetActive(true);
                AdIcon.gameObject.SetActive(false);
                coinIcon.gameObject.SetActive(true);
            }
            else
            {
                this.price.text = "免费金币";
                Icon.gameObject.SetActive(false);
                AdIcon.gameObject.SetActive(true);
                coinIcon.gameObject.SetActive(false);
            }
        }

        private void OnBuyCountChange(object[] obj)
        {
            // Unlike OnCoinCountChange, this always reselects the item and reloads its icon
            // sprite, and it leaves coinIcon as it is.
            buyItem = app.configData.itemConfig[GetBuyMaxId()];
            Icon.sprite = app.assetSystem.LoadItemIconAsset(buyItem.Icon);
            var _price = app.appData.mergeData.GetCurrentPrice(buyItem.ID, buyItem.Gold);
            if (_price <= BigInteger.Parse(app.appData.userInfo.coin))
            {
                price.text = BigNumUtils.ToString(_price,2);
                Icon.gameObject.SetActive(true);
                AdIcon.gameObject.SetActive(false);
            }
            else
            {
                price.text = "免费金币";
                Icon.gameObject.SetActive(false);
                AdIcon.gameObject.SetActive(true);
            }
        }

        private SlotMediator selectSlot;
        private SlotMediator endSlot;
        /// <summary>
        /// Starts a drag. Any touch resets the idle counter and stops a running hint, and only
        /// weapon items go further. The source slot is marked selected, and every slot with the
        /// same PropId is highlighted.
        /// </summary>
        private void InitializePotentialDrag(SlotMediator selectSlot)
        {
            refreshTime = 0;
            stopGuide();
            if(selectSlot.slotInfo.propItemInfo==null || selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
            {
                return;
            }
            selectSlot.slotInfo.Selected(true);
            selectSlot.slotInfo.commit();
            this.selectSlot = selectSlot;
            checkSameItem(selectSlot.slotInfo);
            if (moveItem == null)
            {
                var go = app.assetSystem.LoadGameObject("Merge/Prefabs/MoveItem");
                go = Instantiate(go, transform);
                moveItem = go.GetComponent<Image>();
                moveItem.raycastTarget = false;
            }
            moveItem.transform.position = selectSlot.transform.position;
            moveItem.sprite = app.assetSystem.LoadItemIconAsset(selectSlot.slotInfo.propItemInfo.config.Icon);
            moveItem.gameObject.SetActive(true);
        }

        /// <summary>
        /// Moves the floating icon to the pointer while a weapon drag is active, and resets the
        /// idle counter.
        /// </summary>
        private void Drag(Vector3 pos)
        {
            try
            {
                refreshTime = 0;
                if (selectSlot != null && selectSlot.slotInfo.propItemInfo.config.EquipType == EquipType.Weapon)
                {
                    moveItem.transform.position = pos;
                }
            }
            catch(Exception e)
            {

            }
        }
        /// <summary>
        /// Fired for the slot under the pointer on release. It only stores the target, and EndDrag
        /// on the source slot acts on it.
        /// </summary>
        private void Drop(SlotMediator endSlot)
        {
            refreshTime = 0;
            if (selectSlot == null || selectSlot.slotInfo == null || selectSlot.slotInfo.propItemInfo==null || selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
            {
                return;
            }
            this.endSlot = endSlot;
        }
        /// <summary>
        /// Finishes a drag. It clears the selection, hides the icon and removes every highlight
        /// before deciding what the drop means.
        /// </summary>
        private void EndDrag(SlotMediator slot)
        {
            if (selectSlot == null || selectSlot.slotInfo == null || selectSlot.slotInfo.propItemInfo == null || selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
            {
                return;
            }
            if(selectSlot.slotInfo!=null && selectSlot.slotInfo.propItemInfo == null)
            {
                return;
            }
            selectSlot.slotInfo.Selected(false);
            selectSlot.slotInfo.commit();
            if (moveItem!=null)
            {
                moveItem.gameObject.SetActive(false);
            }
            for (int i = 0; i < app.appData.mergeData.slots.Count; i++)
            {
                app.appData.mergeData.slots[i].HighLight(false);
                app.appData.mergeData.slots[i].commit();
            }

            // Nothing happens when the item is dropped outside a slot, back on itself, when its
            // config ID is 10035 or above, or while a new weapon is being shown. Both fields are
            // still cleared so the next drag starts fresh.
            if (endSlot == null || selectSlot == endSlot || selectSlot.slotInfo.propItemInfo.config.ID >= 10035 || app.appData.mergeData.isInNewWeaponShow)
            {
                selectSlot = null;
                endSlot = null;
                return;
            }
            stopGuide();
            // If the target is empty, the item moves to that slot through ChangeCmd.
            if (endSlot.slotInfo.propItemInfo == null)//balck 移动槽位置
            {
                new ChangeCmd(app).Send(selectSlot.slotInfo.index, endSlot.slotInfo.index);
            }
            else if (selectSlot.slotInfo.propItemInfo.IsSameProp(endSlot.slotInfo.propItemInfo) && selectSlot.slotInfo.propItemInfo.PropId!=1002)
            {//合成
                // Completing a merge during guide step 5 closes that step and saves guide
                // progress.
                if(app.appData.guideData.isInStep(5))
                {
                    app.appData.guideData.closeIndex = 5;
                    new SaveGuideDataCmd(app).Send();
                    stopGuide();
                    app.appData.guideData.commit();
                    app.cpsSystem.EventRequest("17", "1");
                }
                // Same item with a PropId other than 1002: the merge sound plays, and both slots
                // go to a MergeEffectMediator under EffectNode. If the items differ, both slots
                // stay unchanged.
                app.audioSystem.PlaySound("merge");
                MergeEffectMediator effect = GameObject.Instantiate(EffectPrefab).GetComponent<MergeEffectMediator>();
                effect.transform.SetParent(EffectNode);
                effect.transform.localScale = new Vector3(1, 1, 1);
                system.AddMediator(effect);
                effect.SetData(selectSlot, endSlot);
                UpdateTotal();
            }
            selectSlot = null;
            endSlot = null;
        }

        /// <summary>
        /// Handles a drop on the delete button, which carries its own SlotMediator. It uses the
        /// same weapon guard as Drop, deletes the dragged weapon with DelWeaponCmd and plays the
        /// coin effect at the button.
        /// </summary>
        private void DelDrop(SlotMediator endSlot)
        {
            refreshTime = 0;
            if (selectSlot == null || selectSlot.slotInfo == null || selectSlot.slotInfo.propItemInfo == null || selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
            {
                return;
            }
            selectSlot.slotInfo.Selected(false);
            selectSlot.slotInfo.commit();
            for (int i = 0; i < app.appData.mergeData.slots.Count; i++)
            {
                app.appData.mergeData.slots[i].HighLight(false);
                app.appData.mergeData.slots[i].commit();
            }

            new DelWeaponCmd(app).Send(selectSlot.slotInfo.index);
            UpdateTotal();
            app.appData.userInfo.ShowCoinEffect(endSlot.transform.position);
            app.appData.userInfo.commit();
            selectSlot = null;
            if (moveItem != null)
            {
                moveItem.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Handles a tap by item type: Solid_Box opens a video box, Merge_Lock tries to unlock the
        /// slot, and any other item is replaced by a new weapon.
        /// </summary>
        private void PointerClick(SlotMediator slot)
        {
            if (slot.slotInfo.propItemInfo.config.Type == ItemType.Solid_Box)
            {
                app.cpsSystem.EventRequest("100014", "1");
                stage.AddSystem(new VideoBoxSystem(slot.slotInfo));
            }
            else if (slot.slotInfo.propItemInfo.config.Type == ItemType.Merge_Lock)
            {
                // Slots unlock in order, so the slot before this one must not be locked. The level
                // needed comes from gameConfig at index + 40, so slot 9 reads entry 49.
                var info = app.appData.mergeData.slots[slot.slotInfo.index - 1];
                var unlockLevel = app.configData.gameConfig[slot.slotInfo.index + 40].Value;
                if (info.propItemInfo == null || info.propItemInfo.config.Type != ItemType.Merge_Lock)
                {
                    if (app.appData.mergeData.MergeLevel >= unlockLevel)
                    {
                        // Only a finished ad clears the lock. unlockIndex is raised but kept at
                        // most 11, and the event id is 100020 + index - 8, so slot 9 sends 100021.
                        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
                        {
                            if (isOver)
                            {
                                slot.slotInfo.propItemInfo = null;
                                slot.slotInfo.commit();
                                app.cpsSystem.EventRequest((100020 + (slot.slotInfo.index - 8)).ToString(), "1");
                                if (app.appData.mergeData.unlockIndex < 11)
                                {
                                    app.appData.mergeData.unlockIndex++;
                                    app.appData.mergeData.commit();
                                }
                                new SaveMergeCmd(app).Send();
                            }
                        });
                        return;
                    }
                }
                unlockLevel = app.configData.gameConfig[slot.slotInfo.index + 40].Value;
                // Reached when the ad path did not run. A locked predecessor with the level met
                // asks the player to unlock earlier slots first; every other case says the weapon
                // level is not reached.
                if (info.propItemInfo != null && info.propItemInfo.config.Type == ItemType.Merge_Lock && app.appData.mergeData.MergeLevel >= unlockLevel)
                {
                    app.tipsSystem.Show("请先解锁前面格子!");
                }
                else
                {
                    app.tipsSystem.Show("达到武器等级后解锁");
                }
            }
            else
            {
                // The new weapon id is MergeLevel - 4 + 10000; for example, level 10 gives 10006.
                var upPropId = app.appData.mergeData.MergeLevel - 4 + 10000;
                var p = new PropItemInfo(ItemType.Equip, upPropId, 1);
                p.config = app.configData.itemConfig[upPropId];
                slot.slotInfo.propItemInfo = p;
                slot.slotInfo.time = 0;
                // Random.Range(1, 100) returns 1 to 99, so 40 of the 99 values open the
                // MergeUpSystem offer, and only while an empty slot exists. Otherwise the new item
                // is saved at once.
                if (UnityEngine.Random.Range(1, 100) <= 40 && app.appData.mergeData.GetEmptySlot() != null)
                {
                    slot.slotInfo.propItemInfo = p;
                    slot.slotInfo.time = 0;
                    stage.AddSystem(new MergeUpSystem(slot.slotInfo));
                }
                else
                {
                    slot.slotInfo.commit();
                    new SaveMergeCmd(app).Send();
                }

            }
        }

        //购买
        public void buyBtnClick()
        {
            // Buying during guide step 4 moves the guide to step 5 and calls secondUpdate at once,
            // so the merge hint can start without waiting.
            if (app.appData.guideData.isInStep(4))
            {
                app.appData.guideData.closeIndex = 4;
                app.appData.guideData.guideIndex = 5;
                secondUpdate();
                app.appData.guideData.commit();
                app.cpsSystem.EventRequest("16", "1");
            }
            //生成物品（扣金币）
            var price = app.appData.mergeData.GetCurrentPrice(buyItem.ID, buyItem.Gold);
            // If the player can pay and a slot is free, an ad for coins replaces the purchase when
            // AdcountData asks for it and the ad cap is not reached. If the player cannot pay, the
            // ad for coins is offered unless the cap is reached.
            if(BigInteger.Parse(app.appData.userInfo.coin) - price >= 0)
            {
                if (app.appData.mergeData.GetEmptySlot() != null)
                {
                    if(app.appData.AdcountData.IsShowCoinBuyEquipAd() && !isShowAddCountMax())
                    {
                        GetAdCoinReward();
                    }
                    else
                    {
                        ClickNoAdBtn();

                    }
                }
                else
                {
                    app.tipsSystem.Show("位置已满");
                }
            }
            else
            {
                if(isShowAddCountMax())
                {
                    app.tipsSystem.Show(AppData.languageData.GetString("ad_countTip"));

                }
                else
                {
                    GetAdCoinReward();//免费获得
                }
            }
        }

        /// <summary>
        /// True when the rewarded-coin count has reached the gameConfig[83] value and
        /// adSystem.IsAdWipe() also returns true.
        /// </summary>
        bool isShowAddCountMax()
        {
            var emptyCountConfig = app.configData.gameConfig[83];
            return app.appData.userInfo.VedioCoinMax >= emptyCountConfig.Value&&app.adSystem.IsAdWipe();
        }

        /// <summary>
        /// 未加载广告是可点击
        /// </summary>
        void ClickNoAdBtn()
        {

            // Checks again for a free slot, buys buyItem through BuyWeaponCmd, and refreshes the
            // income text once the promise resolves.
            if (app.appData.mergeData.GetEmptySlot() != null)
            {
                new BuyWeaponCmd(app).Send(buyItem.ID, false).Then(v => {
                    UpdateTotal();
                });
            }
            else
            {
                app.tipsSystem.Show(AppData.languageData.GetString("comp_slotFull"));
            }
        }

        /// <summary>
        /// Calls AdcountData.RefreshCoinBuyEquip before the ad starts. Only a finished ad grants
        /// coins, raises VedioCoinMax and refreshes the buy button.
        /// </summary>
        void GetAdCoinReward()
        {
            //广告获得金币
            app.appData.AdcountData.RefreshCoinBuyEquip();
            app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
            {
                if (isOver)
                {
                    app.appData.userInfo.VedioCoinMax++;
                    app.cpsSystem.EventRequest("13001", "1");
                    // The reward is priced from weapon 10000 + (MergeLevel - 2), with a floor of
                    // 10001, and scaled by (100 - MergeLevel) * 2 / 100 using integer division. At
                    // level 12, a price of 1000 gives 1000 * 88 * 2 / 100 = 1760 coins.
                    var l = app.appData.mergeData.MergeLevel - 2;
                    l = l >= 1 ? l : 1;
                    var equip = app.configData.itemConfig[10000 + l];
                    var coin = app.appData.mergeData.GetCurrentPrice(equip.ID, equip.Gold);
                    coin = coin * (100 - app.appData.mergeData.MergeLevel)*2;
                    app.appData.userInfo.coin =
                        ( BigInteger.Parse(app.appData.userInfo.coin) + coin / 100
                        ).ToString();

                    // Observers of userInfo are notified only after the save resolves.
                    new SaveUserInfoCmd(app).Send().Then(v=> { app.appData.userInfo.commit(); });
                    OnBuyCountChange(null);
                }

            });
        }

        #region 相同武器高亮
        /// <summary>
        /// Highlights every board slot holding the same PropId, the source slot included; EndDrag
        /// and DelDrop clear all highlights.
        /// </summary>
        public void checkSameItem(SlotInfo source)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                SlotInfo info = slots[i].slotInfo;
                if (info.propItemInfo != null && info.propItemInfo.PropId == source.propItemInfo.PropId)
                {
                    info.HighLight(true);
                    info.commit();
                }
            }
        }
        #endregion
        #region 武器删除开关
        public void deleteBtnClick()
        {
            delTips.SetActive(true);
            // Each click schedules another hideTips after 5 s, and DoStop cancels any that are
            // still pending.
            Invoke("hideTips", 5f);
        }
        private void hideTips()
        {
            delTips.SetActive(false);
        }
        #endregion
        #region 武器商店
        public void shopBtnClick()
        {
            stage.AddSystem(new WeaponShopSystem());
        }
        #endregion

        public void frameUpdate(float delta)
        {
        }

        private bool isGuide;
        private bool isAction;
        /// <summary>
        /// Guide step 5 forces the hint. Otherwise refreshTime counts idle calls, and at exactly
        /// 30, outside battle and with a matching pair, it sets isGuide so the next call starts
        /// playGuide. isAction stops a second coroutine from starting while one is running.
        /// </summary>
        public void secondUpdate()
        {
            if(app.appData.guideData.isInStep(5))
            {
                isGuide = true;
            }
            if(isGuide)
            {
                if (!isAction)
                {
                    if (findSameSlotInfo().Count > 0)
                    {
                        isAction = true;
                        StartCoroutine("playGuide");
                    }
                }
            }
            else
            {
                refreshTime++;
                // The check runs only at equality, so a count that passes 30 with no pair waits
                // for the next drag to reset it.
                if(refreshTime == 30&&!app.appData.mergeData.isInBattleSence)
                    if(findSameSlotInfo().Count > 0)
                    {
                        refreshTime = 0;
                        isGuide = true;
                    }
            }
        }

        /// <summary>
        /// Shows the hint at the first slot of a matching pair and waits 0.8 s. It then slides
        /// toward the second slot at speed for distance / speed seconds, plays the release
        /// animation and hides about 1 s later.
        /// </summary>
        IEnumerator playGuide()
        {
            guideTips.SetActive(true);
            // Recomputed here. secondUpdate has just seen a non-empty result, and the coroutine
            // runs up to its first yield inside that same call.
            var infos = findSameSlotInfo();
            guideTips.transform.position = slots[infos[0].index].transform.position;
            armature.animation.Play("tuodong_1", 1);
            yield return new WaitForSeconds(0.8f);
            var dis =Vector3.Distance(slots[infos[0].index].transform.position,slots[infos[1].index].transform.position);
            var time = dis / speed;
            var direction =( slots[infos[1].index].transform.position- slots[infos[0].index].transform.position).normalized;
            while (time>0)
            {
                guideTips.transform.position+=direction * speed * Time.deltaTime;
                time -= Time.deltaTime;
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
            armature.animation.Play("tuodong_2", 2);
            yield return new WaitForSeconds(0.8f);
            guideTips.SetActive(false);
            isAction = false;
        }

        /// <summary>
        /// Acts only while the coroutine runs; if a hint is pending but not yet started, isGuide
        /// stays set.
        /// </summary>
        void stopGuide()
        {
            if (isAction)
            {
                isAction = false;
                isGuide = false;
                guideTips.SetActive(false);
                StopCoroutine("playGuide");
            }
            
        }
        /// <summary>
        /// Finds two slots with identical weapons whose level, PropId - 10000, is at most
        /// MergeLevel. Each qualifying slot takes its first later match, and later finds overwrite
        /// earlier ones. The returned pair therefore starts at the highest qualifying index, and an
        /// empty list means no pair.
        /// </summary>
        List<SlotInfo> findSameSlotInfo()
        {
            int length = app.appData.mergeData.slots.Count;
            int index = -1, _index = -1;
            var infos = app.appData.mergeData.slots;
            var  returnData=new List<SlotInfo>();
            SlotInfo info = null;
            for (int i = 0; i < length; i++)
            {
                if (app.appData.mergeData.slots[i].propItemInfo != null &&  app.appData.mergeData.slots[i].propItemInfo.config.EquipType == EquipType.Weapon)
                {
                    info = app.appData.mergeData.slots[i];
                    if (info.propItemInfo != null && info.propItemInfo.PropId - 10000 <= app.appData.mergeData.MergeLevel)
                    {
                        for (int _i = i + 1; _i < length; _i++)
                        {
                            if (infos[_i].propItemInfo != null && infos[i].propItemInfo.PropId == infos[_i].propItemInfo.PropId)
                            {
                                index = i;
                                _index = _i;
                                break;
                            }
                        }
                    }
                }
               
            }
            if(index!=-1)
            {
                returnData.Add(infos[index]);
                returnData.Add(infos[_index]);
            }
            return returnData ;
        }

        /// <summary>
        /// Chooses the offered weapon from MergeLevel. Up to level 3 it is only 10001; levels 4-5
        /// search 10001-10003; levels 6-7 search 10001-10004. Above that the search runs from level
        /// - 7 (or UnlockId if that is below 10001) to UnlockId - 1, so level 10 with UnlockId
        /// 10012 searches 10003 to 10011.
        /// </summary>
        int GetBuyMaxId()
        {
            int start = 10001;
            int end = 10001;
            int level = app.appData.mergeData.MergeLevel + 10000;
            if (level <= 10003)
            {
                return 10001;
            }
            else if (level == 10004 || level == 10005)
            {
                end = 10003;
            }
            else if(level == 10006 || level == 10007)
            {
                end = 10004;
            }
            else
            {
                start= level - 7 >= 10001 ? level - 7 : app.appData.mergeData.UnlockId;
                end = app.appData.mergeData.UnlockId - 1;
            }
            return getMinCostPropId(start, end, end);
        }

        /// <summary>
        /// Starts from radomId's price, then scans ids min to max - 1 for a lower price, keeping
        /// the higher id on ties. Because radomId is max, the upper end is still included. Prices
        /// 30, 20, 20 for 10001-10003 give 10003, and prices 10, 20, 20 give 10001.
        /// </summary>
        int getMinCostPropId(int min, int max,int radomId)
        {
            var ItemConfig = app.configData.itemConfig[radomId];
            var _price = app.appData.mergeData.GetCurrentPrice(ItemConfig.ID, ItemConfig.Gold);
            int propId = radomId;

            for (int i = min; i < max; i++)
            {
                ItemConfig = app.configData.itemConfig[i];
                if ( _price == app.appData.mergeData.GetCurrentPrice(ItemConfig.ID, ItemConfig.Gold))
                {
                    if(propId< i)
                    {
                        propId = i;
                    }
                }
                else if (_price > app.appData.mergeData.GetCurrentPrice(ItemConfig.ID, ItemConfig.Gold))
                {
                    _price = app.appData.mergeData.GetCurrentPrice(ItemConfig.ID, ItemConfig.Gold);
                    propId = i;
                }
            }
            return propId;
        }
    }
}
