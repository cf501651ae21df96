/*
 * Drives one row of the weapon shop for a single weapon ItemConfig. setData fills in the name,
 * level, icons and lock state, and decides whether the row charges diamonds or gold. The price
 * label is refreshed from mergeData on setup, on each "buy-count-change" event and after a
 * successful purchase. A click checks the matching balance and either opens a top-up system when
 * it is short or sends BuyWeaponCmd if a merge slot is free.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopItemMediator : BaseMediator
{
    [SerializeField]
    private Image weaponBg;
    [SerializeField]private Image weaponImg;
    [SerializeField]
    private Button purchaseBtn;
    [SerializeField]
    private Text coinTxt;
    [SerializeField]
    private Image costImg;
    [SerializeField]
    private Sprite[] costSprites = new Sprite[2];
    [SerializeField]
    private GameObject LockMask;
    [SerializeField]
    private Text lockTxt;
    [SerializeField]
    private Text weaponName;
    [SerializeField]
    private Text fightNum;
    [SerializeField]
    private Text Level;
    [SerializeField]
    private Sprite unlock;
    private ItemConfig _data;
    private ItemInfo itemInfo;

    bool _isDiamond;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(purchaseBtn, onPurchaseBtnClick);
        regist(app.appData.mergeData, "buy-count-change", OnBuyCountChangeUpdate);
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    public void setData(ItemConfig data)
    {
        this._data = data;
        weaponName.text = data.Name;
        // The level is the ID's offset from 10000, so ID 10007 shows 7.
        Level.text = (_data.ID - 10000).ToString();
        weaponBg.sprite = app.assetSystem.LoadItemQualityBgAsset(data.Quality);
        weaponImg.sprite = app.assetSystem.LoadItemIconAsset(data.Icon);

        costImg.sprite = costSprites[0];
        isShowBtn(true);
        _isDiamond = false;

        int lv = _data.ID - 10000;
        // Only the two levels three and four below MergeLevel cost diamonds, and only from level 5
        // up. For example, MergeLevel 10 makes levels 7 and 6 diamond rows, while MergeLevel 8
        // gives just level 5.
        if (lv == app.appData.mergeData.MergeLevel - 3 || lv == app.appData.mergeData.MergeLevel - 4)
        {
            if (lv >= 5)
            {
                _isDiamond = true;
                int h = app.configData.gameConfig[36].Value;
                costImg.sprite = costSprites[1];

            }
        }

        // Locked rows hide the buy button. For the three levels at and just below MergeLevel, the
        // hint asks for merge level lv + 3; with MergeLevel 10, level 9 needs 12. Lower locked
        // levels read as plainly not unlocked.
        if (_data.ID > app.appData.mergeData.UnlockId)
        {
            if (lv == app.appData.mergeData.MergeLevel)
            {
                lockTxt.text = "需合成" + (app.appData.mergeData.MergeLevel + 3) + "级";
            }
            else if (lv == app.appData.mergeData.MergeLevel - 1)
            {
                lockTxt.text = "需合成" + (app.appData.mergeData.MergeLevel + 2) + "级";
            }
            else if (lv == app.appData.mergeData.MergeLevel - 2)
            {
                lockTxt.text = "需合成" + (app.appData.mergeData.MergeLevel + 1) + "级";
            }
            else
            {
                coinTxt.text = "";
                lockTxt.text = "未解锁";
            }
            isShowBtn(false);
            weaponImg.overrideSprite = unlock;
        }
        weaponImg.SetNativeSize();
        LockMask.SetActive(_data.ID > app.appData.mergeData.UnlockId);
        // Fills in the price label now that _isDiamond is settled.
        OnBuyCountChangeUpdate(null);
    }

    private void isShowBtn(bool b)
    {
        lockTxt.gameObject.SetActive(!b);
        purchaseBtn.gameObject.SetActive(b);
        coinTxt.gameObject.SetActive(b);
    }

    public void onPurchaseBtnClick()
    {
        // Diamond rows always return here. gameConfig entry 36 is passed into the diamond price,
        // and a short balance opens BuyDiamondSystem instead of buying.
        if (_isDiamond)
        {
            int ha = app.configData.gameConfig[36].Value;
            int price = app.appData.mergeData.GetDiamondPrice(_data.ID, _data.Diamond,ha);
            if (app.appData.userInfo.diamonds < price)
            {
                stage.AddSystem(new BuyDiamondSystem());
            }
            else
            {
                DoPurchase();
            }
            return;
        }

        var price2 = app.appData.mergeData.GetCurrentPrice(_data.ID, _data.Gold);
        // Coin is stored as a string and parsed as a BigInteger for the comparison; a short
        // balance falls through to BuyCoinSystem.
        if (BigInteger.Parse(app.appData.userInfo.coin) - price2 >= 0)
        {
            DoPurchase();
            return;
        }

        stage.AddSystem(new BuyCoinSystem());
    }

    private void DoPurchase()
    {
        // Nothing is sent when GetEmptySlot returns null; the player only sees the slots-full tip.
        var slot = app.appData.mergeData.GetEmptySlot();
        if (slot != null)
        {
            new BuyWeaponCmd(app).Send(_data.ID, _isDiamond).Then(v =>
            {
                app.tipsSystem.Show("购买成功");
                OnBuyCountChangeUpdate(null);
            });
        }
        else
        {
            app.tipsSystem.Show("位置已满");
        }
    }

    void OnBuyCountChangeUpdate(object[] args)
    {
        if (_isDiamond)
        {
            int ha = app.configData.gameConfig[36].Value;
            coinTxt.text = app.appData.mergeData.GetDiamondPrice(_data.ID, _data.Diamond, ha).ToString();
            costImg.sprite = costSprites[1];
        }
        else
        {
            coinTxt.text = BigNumUtils.ToString(app.appData.mergeData.GetCurrentPrice(_data.ID, _data.Gold), 1);
            costImg.sprite = costSprites[0];
        }
    }
}
