/*
 * Shows a floating label for a dropped item, taken from a pool keyed by an effect name. One
 * SetData overload places the label 1.2 units above a drop point and later flies it to a target's
 * MoveComponent (moveType 1). The other overload labels a pickable item in place (moveType 2) and
 * waits for its be-pick event, which switches the label to flying toward whoever picked the item
 * up. When the flight ends, clear removes the label from the system and returns it to the pool.
 */
using DG.Tweening;
using RSG;
using System;
using UnityEngine;
using UnityEngine.UI;


public class DropTextItemMediator : WorldElement
{
    public Text Name;
    private string fx;
    private MoveComponent moveComponent;
    private ItemInfo itemInfo;
    private Vector3 pos;
    private float delayTime;
    protected PickItemEntity pickItemEntity;
    private int moveType;
    private BattleData battleData;
    private Vector3 vec;
    private float time;
    private float showTime;
    /// <summary>
    /// Launch speed for experience labels. ShowExpFx multiplies the normalised direction by it.
    /// </summary>
    private float speed = 5;
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        gameObject.SetActive(false);
        if (pickItemEntity != null)
        {
            unregist(pickItemEntity, "be-pick", BePickAcion);
        }
        pickItemEntity = null;
        return base.DoStop();
    }

    /// <summary>
    /// Sets up flying mode, with delayTime 0.6 s holding the label still first. Experience items
    /// get a random launch from ShowExpFx and a 1 s flight. Other items wait showTime 2 s and then
    /// fly for 0.5 s.
    /// </summary>
    public void SetData(string fx, MoveComponent moveComponent, ItemInfo itemInfo, Vector3 pos)
    {
        moveType = 1;
        this.fx = fx;
        this.moveComponent = moveComponent;
        this.itemInfo = itemInfo;
        pos += Vector3.up * 1.2f;
        this.pos = pos;
        transform.position = pos;
        setText(itemInfo);
        gameObject.SetActive(true);
        delayTime = 0.6f;
        ItemType type = itemInfo.config.Type;
        switch (type)
        {
            case ItemType.Exp:
                ShowExpFx();
                break;
            default:
                showTime = 2f;
                time = 0.5f;
                break;
        }
        // Restores full size, because the non-experience flight in Acion_1 shrinks the label every
        // frame.
        transform.localScale = Vector3.one;
    }

    private void setText(ItemInfo itemInfo)
    {
        // Coins and diamonds show their count. Every other type shows the text from
        // GetQualityItemName.
        if (itemInfo.config.Type==ItemType.Coin)
        {
            Name.text = itemInfo.count.ToString();
        }
        else if (itemInfo.config.Type == ItemType.Diamond)
        {
            Name.text = itemInfo.count.ToString();
        }
        else
        {
            Name.text = itemInfo.GetQualityItemName();
        }
    }

    /// <summary>
    /// Pickable mode registers for be-pick on the item. Update does nothing for moveType 2, so the
    /// label stays put until that event arrives.
    /// </summary>
    public virtual void SetData(string fx,PickItemEntity pickItemEntity)
    {
        moveType = 2;
        this.fx = fx;
        this.pickItemEntity = pickItemEntity;
        regist(pickItemEntity, "be-pick", BePickAcion);
        transform.position = pickItemEntity.GetComponent<MoveComponent>().pos + Vector3.up * 1.2f;
        setText(pickItemEntity.itemInfo);
        gameObject.SetActive(true);
        transform.localScale = Vector3.one;
    }

    private void ShowExpFx()
    {
        Vector3 dirNor = Vector3.zero;
        dirNor.y = 0.8f;
        // Maps a random value r to 2r-1 on each horizontal axis; for example, r = 0.75 gives 0.5.
        // With y fixed at 0.8, the normalised direction always has an upward part.
        float posX = -1 + Utils.CountRoundRandom(0f, 1f) * 2;
        float posZ = -1 + Utils.CountRoundRandom(0f, 1f) * 2;
        dirNor.z = posZ;
        dirNor.x = posX;
        dirNor.Normalize();
        // The launch velocity's length equals speed, which is 5 unless changed.
        vec = dirNor * speed;
        time = 1;
    }
    // Update is called once per frame
    void Update()
    {
        switch (moveType)
        {
            case 1:
                Acion_1();
                break;
            default:
                break;
        }
        

    }
    /// <summary>
    /// Runs every frame in flying mode. Nothing moves until itemInfo is set and delayTime has
    /// counted down to zero.
    /// </summary>
    private void Acion_1()
    {
        if (itemInfo==null)
        {
            return;
        }
        if (delayTime > 0)
        {
            delayTime -= Time.deltaTime;
            return;
        }
        if (itemInfo.config.Type == ItemType.Exp)
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
                // For the first half of the 1 s experience flight, the label moves along vec while
                // vec is steered toward the target. In the last 0.5 s it eases toward the target's
                // current position, closing 5*deltaTime of the gap each frame (about 8% at 60
                // fps).
                if (time < 0.5f)
                {
                    transform.position = Vector3.Lerp(transform.position, moveComponent.pos, 5 * Time.deltaTime);
                }
                else
                {
                    transform.position += vec * Time.deltaTime;
                    Vector3 dir = moveComponent.pos - transform.position;
                    dir.Normalize();
                    transform.position += vec * Time.deltaTime;
                    vec = Vector3.Lerp(vec, dir, Time.deltaTime * 2);
                }

                // Reaching zero ends the flight and sends the label back to the pool.
                if (time <= 0)
                {
                    clear();
                }
            }
        }
        else
        {
            if (showTime > 0)
            {
                showTime -= Time.deltaTime;
                return;
            }
            if (time > 0)
            {
                time -= Time.deltaTime;
                transform.position = Vector3.Lerp(transform.position, moveComponent.pos, 5 * Time.deltaTime);
                // Scale drops by one unit per second, so after the 0.5 s flight a label that
                // started at 1 ends near 0.5.
                transform.localScale -= Vector3.one * Time.deltaTime * 1;
                if (time <= 0)
                {
                    clear();
                }
            }
        }
        
    }

    /// <summary>
    /// Resets the timers and state. moveType 0 stops Update from driving the label, and the be-pick
    /// handler is removed so a pooled label no longer reacts to an item it has stopped showing.
    /// </summary>
    private void clear()
    {
        time = 0;
        showTime = 0;
        system.RemoveBean(this);
        DropTextItemPool.Release(fx, this);
        itemInfo = null;
        moveType = 0;
        if (pickItemEntity!=null)
        {
            unregist(pickItemEntity, "be-pick", BePickAcion);

        }
        pickItemEntity = null;
    }

    /// <summary>
    /// Empty override, so whatever the base class does in LateUpdate is not done for these labels.
    /// </summary>
    protected override void LateUpdate()
    {

    }

    /// <summary>
    /// Switches a pickable label into flying mode toward the picking entity, starting from the
    /// item's position. Zeroing showTime and delayTime makes it leave at once instead of waiting.
    /// </summary>
    void BePickAcion(object[] obj)
    {
        BattleEntity targetEntity = obj[0] as BattleEntity;
        SetData(fx, targetEntity.GetComponent<MoveComponent>(),pickItemEntity.itemInfo,pickItemEntity.GetComponent<MoveComponent>().pos);
        showTime = 0;
        delayTime = 0;
    }
}
