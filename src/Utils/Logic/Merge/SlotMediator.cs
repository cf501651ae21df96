/*
 * Draws one merge-grid slot and forwards pointer input on it as C# events for a listener to
 * handle. setData binds the slot and subscribes to its data events, and also to merge-level and
 * unlock changes on the shared merge data. All of these redraw through OnWeapChange, which has
 * three states: empty, lock slot, or held item. Box items get a shake animation. Drag events fire
 * only when the slot holds an item, drop fires for every slot, and click fires only for items that
 * are not weapons.
 */
using UnityEngine;
using SYVITRA;
using UnityEngine.UI;
using RSG;
using UnityEngine.EventSystems;

public class SlotMediator : BaseMediator, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IPointerClickHandler
{
    public Image Bg;
    public Image Icon;
    public Text Level;
    public SlotInfo slotInfo;
    [SerializeField] private Image Lock;
    [SerializeField] private Text limitTxt;
    [SerializeField] private GameObject moneyTips;
    [SerializeField] private Animation boxShake;
    private AnimationState shake;
    public delegate void onInitializePotentialDrag(SlotMediator selectSlot);

    public delegate void onDrag(Vector3 pos);

    public delegate void onDrop(SlotMediator slotMediator);

    public delegate void onEndDrag(SlotMediator slotMediator);

    public delegate void onPointerClick(SlotMediator slotMediator);

    public event onInitializePotentialDrag InitializePotentialDrag;
    public event onDrag Drag;
    public event onDrop Drop;
    public event onEndDrag EndDrag;
    public event onPointerClick PointerClick;

    private Transform moveObj;

    internal void setData(SlotInfo slotInfo)
    {
        // The shake state is cached here so later redraws can rewind and toggle it.
        shake = boxShake["shake"];
        this.slotInfo = slotInfo;
        regist(slotInfo, "Weap-change", OnWeapChange);
        regist(slotInfo, "add-money", OnMoneyAdd);
        regist(slotInfo, "high-light", OnHightLight);
        regist(slotInfo, "selected", OnSelected);
        regist(slotInfo, "show", OnShow);
        regist(app.appData.mergeData, "mergelevel-change", OnMergeLevelChange);
        regist(app.appData.mergeData, "unlock-change", OnMergeLevelChange);
        
        this.Bg.gameObject.SetActive(false);
        this.Icon.gameObject.SetActive(false);
        // The handlers ignore their arguments, so they are called with null to draw the first
        // state.
        OnWeapChange(null);
        OnMergeLevelChange(null);
        shake.time = 0;
        shake.enabled = false;

        // After the redraw, a held box item has its shake started from the first frame.
        if (slotInfo != null && slotInfo.propItemInfo != null)
        {
            if (slotInfo.propItemInfo.config.Type == ItemType.Weapon_Box || slotInfo.propItemInfo.config.Type == ItemType.Solid_Box)
            {
                boxShake.Sample();
                shake.enabled = true;
            }
        }

        this.transform.localScale = Vector3.one;
    }

    private void OnSelected(object[] obj)
    {
        // obj[0] must be a bool; a selected slot keeps its icon colour but at half alpha.
        if ((bool)obj[0])
        {
            Icon.color = new Color(Icon.color.r, Icon.color.g, Icon.color.b, 0.5f);
        }
        else
        {
            Icon.color = new Color(Icon.color.r, Icon.color.g, Icon.color.b, 1);
        }
    }

    private void OnHightLight(object[] obj)
    {
        var isHight = (bool)obj[0];
        this.Bg.gameObject.SetActive(isHight);
    }

    private void OnWeapChange(object[] obj)
    {
        if (slotInfo.propItemInfo != null)
        {
            // A lock slot looks unlockable only when the slot before it (index - 1) holds no lock
            // and the merge level reaches the gameConfig value at 40 + index; e.g. index 3 reads
            // gameConfig[43].
            if (slotInfo.propItemInfo.config.Type == ItemType.Merge_Lock)
            {
                //check grade 
                var lastSlot = app.appData.mergeData.slots[slotInfo.index - 1];
                var needMergeLevel = app.configData.gameConfig[40 + slotInfo.index].Value;

                if ((lastSlot.propItemInfo == null || lastSlot.propItemInfo.config.Type != ItemType.Merge_Lock) && app.appData.mergeData.MergeLevel >= needMergeLevel)
                {
                    Lock.sprite = app.assetSystem.LoadLobbySpriteAsset("weapon_lock2");
                    limitTxt.gameObject.SetActive(false);
                    this.transform.GetComponent<Animator>().enabled = true;
                }
                else
                {
                    Lock.sprite = app.assetSystem.LoadLobbySpriteAsset("suo_di");
                    // Shows the weapon level needed to unlock this slot.
                    limitTxt.text = string.Format("武器{0}级解锁", needMergeLevel);
                    limitTxt.gameObject.SetActive(true);
                }

                Lock.gameObject.SetActive(true);
                Level.text = "";
            }
            else
            {
                //设置位置解锁
                Lock.gameObject.SetActive(false);
                limitTxt.gameObject.SetActive(false);
                Icon.gameObject.SetActive(true);
                this.Icon.sprite = app.assetSystem.LoadItemIconAsset(slotInfo.propItemInfo.config.Icon);
                this.Icon.SetNativeSize();
                // The level label is PropId minus 10000, e.g. 10007 shows "7"; it is cleared below
                // for items that are not weapons.
                this.Level.text = (slotInfo.propItemInfo.PropId - 10000).ToString();
                if (slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
                {
                    this.Level.text = "";
                }
                // The shake is reset on every redraw, so only a box that is held right now keeps
                // shaking.
                shake.time = 0;
                shake.enabled = false;
                boxShake.Stop();
                if (slotInfo != null && (slotInfo.propItemInfo.config.Type == ItemType.Weapon_Box || slotInfo.propItemInfo.config.Type == ItemType.Solid_Box))
                {
                    boxShake.Sample();
                    shake.enabled = true;
                }
            }
        }
        else
        {
            // Empty slot: everything is hidden, the slot's own Image goes fully transparent and
            // its Animator is switched off.
            Lock.gameObject.SetActive(false);
            limitTxt.gameObject.SetActive(false);
            this.Icon.gameObject.SetActive(false);
            this.Level.text = "";
            this.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            this.transform.GetComponent<Animator>().enabled = false;
        }
    }

    private void OnMergeLevelChange(object[]obj)
    {
        // The look of a lock slot depends on the merge level and on the previous slot, so both
        // merge-data events redraw it.
        OnWeapChange(null);
    }

    private void OnMoneyAdd(object[] obj)
    {
        moneyTips.SetActive(true);
        // obj[0] is turned into the text the money tip displays.
        moneyTips.GetComponent<MoneyTipMediator>().SetData(obj[0].ToString());
    }

    void OnShow(object[] obj)
    {
        Icon.gameObject.SetActive((bool)obj[0]);
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Nothing is raised for an empty slot or when no listener is attached.
        if (this.slotInfo != null && this.slotInfo.propItemInfo != null && InitializePotentialDrag != null)
        {
            InitializePotentialDrag(this);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (this.slotInfo != null && this.slotInfo.propItemInfo != null && Drag != null)
        {
            Drag(eventData.position);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (this.slotInfo != null && this.slotInfo.propItemInfo != null && EndDrag != null)
        {
            EndDrag(this);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Raised even for an empty slot, so a listener can handle items dropped onto it.
        if (Drop != null)
        {
            Drop(this);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Empty slots and weapons ignore clicks; only other held items raise PointerClick.
        if (this.slotInfo == null || this.slotInfo.propItemInfo == null || this.slotInfo.propItemInfo.config.EquipType == EquipType.Weapon)
        {
            return;
        }

        if (PointerClick != null)
        {
            PointerClick(this);
        }
    }
}
