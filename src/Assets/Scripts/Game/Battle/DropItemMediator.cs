/*
 * Animates one dropped item until it is collected. The first SetData overload waits briefly and
 * then flies the item into a moving target: exp scatters in a random direction before homing in,
 * while other items pause and then shrink toward the target. The second overload leaves a pickable
 * item in place with its collider on. A touching role marks the pick entity as picked, and the
 * resulting be-pick event switches the object into flight with no delay. clear removes the object
 * from the system, returns it to DropItemPool by its fx key, and resets its state.
 */
using System;
using UnityEngine;

public class DropItemMediator : BaseMediator {
    protected String fx;
    protected MoveComponent moveComponent;
    protected ItemInfo itemInfo;
    protected Vector3 pos;
    protected PickItemEntity pickItemEntity;
    protected float speed = 5f;
    //掉落时停留时间
    protected float delayTime = 0;
    /// <summary>
    /// 0 is idle, 1 flies toward moveComponent in Update, and 2 waits in place to be picked.
    /// </summary>
    int moveType = 0;

    protected Vector3 vec;
    protected float time;
    protected float showTime;

    public override RSG.IPromise DoInit()
    {
        // The collider stays off until the pickable overload turns it on, so flying items never
        // trigger a pick.
        GetComponent<Collider>().enabled = false;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if (pickItemEntity != null)
        {
            pickItemEntity = null;
        }
        return base.DoStop();
    }

    public virtual void SetData(String fx, MoveComponent moveComponent, ItemInfo itemInfo, Vector3 pos)
    {

        moveType = 1;
        this.fx = fx;
        this.moveComponent = moveComponent;
        this.itemInfo = itemInfo;
        this.pos = pos;
        transform.position = pos;
        gameObject.SetActive(true);
        // A 0.6 s pause before any movement.
        delayTime = 0.6f;

        ItemType type = itemInfo.config.Type;
        switch (type)
        {
            case ItemType.Exp:
                ShowExpFx();
                break;
            default:
                // Non-exp items hold still for 2 s, then spend 0.5 s homing and shrinking.
                showTime = 2f;
                time = 0.5f;
                break;
        }

        transform.localScale = Vector3.one;


    }

    public virtual void SetData(String fx,PickItemEntity pickItemEntity)
    {
        moveType = 2;

        this.fx = fx;
        this.pickItemEntity = pickItemEntity;
        // pick raises be-pick through BePick, and the handler switches this object into flight
        // toward the picker.
        regist(pickItemEntity, "be-pick", BePickAcion);

        GetComponent<Collider>().enabled = true;

        transform.position = pickItemEntity.GetComponent<MoveComponent>().pos;
        gameObject.SetActive(true);

        transform.localScale = Vector3.one;


    }

    private void BePickAcion(object[] obj)
    {
        var battleEntity = obj[0] as BattleEntity;
        // The item flies from where it lay toward the picking role. showTime and delayTime are
        // cleared after SetData, which sets them to 2 and 0.6, so movement starts at once.
        SetData(fx, battleEntity.GetComponent<MoveComponent>(), pickItemEntity.itemInfo, pickItemEntity.GetComponent<MoveComponent>().pos);
        showTime = 0;
        delayTime = 0;
    }

    private void ShowExpFx()
    {

        //生成随机方向
        Vector3 vector = Vector3.zero;
        // The y component is fixed upward while x and z are random in -1..1, then the vector is
        // normalized and scaled by speed. For example, x 1 and z 0 give about (3.9, 3.1, 0).
        vector.y = 0.8f;
        vector.z = -1 + Utils.CountRoundRandom(0f,1f) * 2f;
        vector.x = -1 + Utils.CountRoundRandom(0f, 1f) * 2f;
        vector.Normalize();
        vec = vector * speed;

        // Exp spends its first half second flying outward and its last half second lerping to the
        // target.
        time = 1;
    }

    protected virtual void Update()
    {
        switch (moveType)
        {
            case 1:
                Acion_1();
                break;
        }
    }

    private void Acion_1()
    {
        // Nothing runs until SetData supplies an item; clear sets it back to null.
        if (itemInfo == null)
            return ;
        if (delayTime > 0)
        {
            delayTime -= Time.deltaTime;
            return;
        }
        if (itemInfo.config.Type==ItemType.Exp)
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
                // time counts down from 1. Above 0.5 the item moves along vec, which bends toward
                // the target each frame; below 0.5 it closes 5·deltaTime of the gap per frame.
                if (time < 0.5f)
                {
                    //靠近玩家
                    transform.position = Vector3.Lerp(transform.position, moveComponent.pos, 5 * Time.deltaTime);
                }
                else
                {
                    transform.position += vec * Time.deltaTime;
                    Vector3 v3 = moveComponent.pos - transform.position;
                    v3.Normalize();
                    transform.position += vec * Time.deltaTime;
                    vec = Vector3.Lerp(vec, v3, Time.deltaTime * 2f);
                }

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
                return ;
            }
            if (time > 0)
            {
                time -= Time.deltaTime;
                //靠近玩家
                transform.position = Vector3.Lerp(transform.position, moveComponent.pos, 5 * Time.deltaTime);
                // Scale drops by one unit per second, so over 0.5 s it goes from 1 to about 0.5.
                transform.localScale -= Vector3.one * Time.deltaTime * 1f;

                if (time <= 0)
                {
                    clear();
                }
            }

        }

    }

    private void clear() {
        time = 0;
        system.RemoveBean(this);
        // The pool key is the fx name the object was taken with.
        DropItemPool.Release(fx, this);
        itemInfo = null;
        moveType = 0;
        // The be-pick listener is removed only here, so a picked item stays subscribed until its
        // flight ends.
        if (pickItemEntity != null)
        {
            unregist(pickItemEntity, "be-pick", BePickAcion);
            pickItemEntity = null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        pick(other);

    }

    private void OnTriggerStay(Collider other)
    {
        pick(other);
    }

    /// <summary>
    /// 碰撞事件
    /// </summary>
    private void pick(Collider other)
    {
        // An item whose pick entity is already picked ignores further contacts, including repeated
        // OnTriggerStay calls.
        if (pickItemEntity != null)
        {
            if (pickItemEntity.BePicked())
                return;
        }
        // The collider is turned off before the pick is recorded.
        GetComponent<Collider>().enabled = false;
        // Requires the other collider to carry a RoleItemMediator.
        BattleEntity roleEntity = other.gameObject.GetComponent<RoleItemMediator>().roleEntity;

        // The item is added to the role's drops, and the entity is then marked as picked by that
        // role and committed.
        roleEntity.drops.Add(pickItemEntity.itemInfo);
        pickItemEntity.BePick(roleEntity);
        pickItemEntity.commit();
    }


}
