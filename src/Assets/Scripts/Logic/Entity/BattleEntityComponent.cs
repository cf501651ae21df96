/*
 * Holds the players and boxes of one battle, ticks them every frame and keeps a cache of squared
 * distances that the target queries read. Each frame CheckEnemy refreshes distances from one
 * living player, chosen by rotating startIndex through players, to every other living player and
 * box. Each result is kept per direction, both in a nested dictionary for pair lookup and in a
 * per-source list for scans. The GetClosest methods scan that list and skip dead targets.
 * AddPlayer, RemovePlayer, RemoveBox and the item methods only raise events, while AddBox also
 * appends to boxes. UpdateMVP ranks players by kills.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

//战斗实体组件
public class BattleEntityComponent : IData, IComp
{
    private const int MAX_ENEMY_COUNT = 20;//球最大敌人数,固定敌人数量为20
    public List<Vector3> spwans;
    public List<BattleEntity> players;
    public List<PropSpawn> props;
    public List<BoxEntity> boxes;
    public SafeAreaEntity safeAreaEntity;
    public const string ADD_PLAYER = "add-player";
    public const string REMOVE_PLAYER = "remove-player";
    public const string ADD_BOX = "add-box";
    public const string REMOVE_BOX = "remove-box";
    public const string ADD_ITEM = "add-item";
    public const string ADD_CAN_PICK_ITEM = "add-can-pick-item";
    public const string MVP_CHANGE = "mvp-change";
    /// <summary>
    /// With a zero interval, frameUpdate refreshes distances on every frame whose delta is
    /// positive.
    /// </summary>
    private const float SPACE_TIME = 0f;//判断周期间隔
    /// <summary>
    /// Keyed by source and then target; a pair of players has a separate entry for each direction,
    /// while a box appears only as a target under a player.
    /// </summary>
    public Dictionary<BaseEntity, Dictionary<BaseEntity, DistanceInfo>> distances = new Dictionary<BaseEntity, Dictionary<BaseEntity, DistanceInfo>>();
    /// <summary>
    /// Holds the same DistanceInfo objects as distances, grouped per source for linear scans;
    /// GetDistanceInfo adds to both together, so they always share keys.
    /// </summary>
    public Dictionary<BaseEntity, List<DistanceInfo>> distanceList = new Dictionary<BaseEntity, List<DistanceInfo>>();

    private BattleData battleData;
    // 存储kill最多人的数据
    private BattleEntity _MVP;
    public BattleEntity MVP
    {
        get
        {
            return _MVP;
        }
        // The setter raises MVP_CHANGE only when the reference changes, so recomputing the same
        // MVP publishes nothing.
        private set
        {
            if (_MVP != value)
            {
                _MVP = value;
                changeProperty(MVP_CHANGE);
            }
        }
    }
    public BattleEntityComponent(BattleData battleData)
    {
        //初始化各种容器
        this.battleData = battleData;
        spwans = new List<Vector3>();
        players = new List<BattleEntity>();
        props = new List<PropSpawn>();
        boxes = new List<BoxEntity>();
    }

    /// <summary>
    /// Only raises ADD_PLAYER; the players list is not touched here.
    /// </summary>
    public void AddPlayer(BattleEntity player)
    {
        changeProperty(ADD_PLAYER, player);
    }

    public void RemovePlayer(BattleEntity player)
    {
        changeProperty(REMOVE_PLAYER, player);
    }

    public void AddBox(BoxEntity box)
    {
        boxes.Add(box);
        changeProperty(ADD_BOX, box);
    }

    public void RemoveBox(BoxEntity box)
    {
        changeProperty(REMOVE_BOX, box);
    }

    public void AddItem(BattleEntity source, ItemInfo itemInfo, Vector3 pos)
    {
        changeProperty(ADD_ITEM, source, itemInfo, pos);
    }

    public void AddPickItemEntity(ItemInfo itemInfo, Vector3 pos)
    {
        PickItemEntity pickItemEntity = new PickItemEntity();
        pickItemEntity.itemInfo = itemInfo;
        pickItemEntity.GetComponent<MoveComponent>().pos = pos;
        changeProperty(ADD_CAN_PICK_ITEM, pickItemEntity);
    }

    private bool isBossBattle()
    {
        return battleData.battleType == BattleType.Boss;
    }

    // 获取最近的两个实体之间的距离
    public BaseEntity GetClosestEntity(BaseEntity source, float range, Func<BaseEntity, BaseEntity, float, bool> condition)
    {
        // The condition receives source, target and range and does its own range test, since the
        // cached distances are squared. Among targets that pass, the smallest distance wins, and
        // null is returned when none pass.
        DistanceInfo realDistanceInfo = null;
        BaseEntity targetEntity = null;
        List<DistanceInfo> distanceInfoList = null;
        distanceList.TryGetValue(source, out distanceInfoList);
        if (distanceInfoList != null)
        {
            for (int i = 0, len = distanceInfoList.Count; i < len; i++)
            {
                // 拿到和自己最近的目标和相对距离
                targetEntity = distanceInfoList[i].GetTarget(source);
                if (!targetEntity.GetComponent<CurrentAttributeComponent>().IsAlive)
                {
                    // 如果不是存活状态 过来下一次
                    continue;
                }
                if (condition(source, targetEntity, range))
                {
                    if (realDistanceInfo == null || realDistanceInfo.distance > distanceInfoList[i].distance)
                    {
                        realDistanceInfo = distanceInfoList[i];
                    }
                }
            }
        }
        if (realDistanceInfo == null)
        {
            return null;
        }
        return realDistanceInfo.GetTarget(source);
    }

    public BaseEntity GetClosestBattleEntity(BaseEntity source, float range)
    {
        DistanceInfo realDistanceInfo = null;
        BaseEntity targetEntity = null;
        List<DistanceInfo> distanceInfoList = null;
        distanceList.TryGetValue(source, out distanceInfoList);
        if (distanceInfoList != null)
        {
            for (int i = 0, len = distanceInfoList.Count; i < len; i++)
            {
                // 拿到和自己最近的目标和相对距离
                targetEntity = distanceInfoList[i].GetTarget(source);
                if (!targetEntity.GetComponent<CurrentAttributeComponent>().IsAlive)
                {
                    // 如果不是存活状态 过来下一次
                    continue;
                }
                // Distances are squared, so range is squared too: a range of 5 accepts a cached
                // value up to 25.
                if (targetEntity is BattleEntity && distanceInfoList[i].distance <= range * range)
                {
                    if (realDistanceInfo == null || realDistanceInfo.distance > distanceInfoList[i].distance)
                    {
                        realDistanceInfo = distanceInfoList[i];
                    }
                }
            }
        }
        if (realDistanceInfo == null)
        {
            return null;
        }
        return realDistanceInfo.GetTarget(source);
    }

    /// <summary>
    /// Same scan as GetClosestBattleEntity, but only boxes qualify; a box is only found from a
    /// player source, because CheckEnemy stores box distances one way.
    /// </summary>
    public BaseEntity GetClosestBox(BaseEntity source, float range)
    {
        DistanceInfo realDistanceInfo = null;
        BaseEntity targetEntity = null;
        List<DistanceInfo> distanceInfoList = null;
        distanceList.TryGetValue(source, out distanceInfoList);
        if (distanceInfoList != null)
        {
            for (int i = 0, len = distanceInfoList.Count; i < len; i++)
            {
                // 拿到和自己最近的目标和相对距离
                targetEntity = distanceInfoList[i].GetTarget(source);
                if (!targetEntity.GetComponent<CurrentAttributeComponent>().IsAlive)
                {
                    // 如果不是存活状态 过来下一次
                    continue;
                }
                if (targetEntity is BoxEntity && distanceInfoList[i].distance <= range * range)
                {
                    if (realDistanceInfo == null || realDistanceInfo.distance > distanceInfoList[i].distance)
                    {
                        realDistanceInfo = distanceInfoList[i];
                    }
                }
            }
        }
        if (realDistanceInfo == null)
        {
            return null;
        }
        return realDistanceInfo.GetTarget(source);
    }

    public BaseEntity GetRandomEntity(BaseEntity source, Func<BaseEntity, bool> condition)
    {
        // Players are visited in the order Utils.GetRandomIndexList gives, and the first living
        // one that meets the condition is returned, or null if none does. Boxes are never picked.
        List<int> randomList = Utils.GetRandomIndexList(players.Count);
        BaseEntity targetEntity = null;
        for (int i = 0; i < players.Count; i++)
        {
            targetEntity = players[randomList[i]];
            if (targetEntity.GetComponent<CurrentAttributeComponent>().IsAlive && condition(targetEntity))
            {
                break;
            }
            targetEntity = null;
        }
        return targetEntity;
    }

    // 通过两个实体拿到两个实体之间的距离
    public float GetDistance(BaseEntity source, BaseEntity target)
    {
        Dictionary<BaseEntity, DistanceInfo> _distances = null;
        distances.TryGetValue(source, out _distances);
        if (_distances != null)
        {
            DistanceInfo distanceInfo = null;
            _distances.TryGetValue(target, out distanceInfo);
            if (distanceInfo != null)
            {
                return distanceInfo.distance;
            }
        }
        // A pair that was never measured reads as float.MaxValue, so range tests against it fail;
        // known values are squared distances.
        return float.MaxValue;
    }

    public DistanceInfo GetDistanceInfoBySourceAndTarget(BaseEntity source, BaseEntity target)
    {
        Dictionary<BaseEntity, DistanceInfo> _distances = null;
        distances.TryGetValue(source, out _distances);
        if (_distances != null)
        {
            DistanceInfo distanceInfo = null;
            _distances.TryGetValue(target, out distanceInfo);
            if (distanceInfo != null)
            {
                return distanceInfo;
            }
        }
        return null;
    }
    //获取存活玩家
    public BattleEntity GetWinPlayer()
    {
        // Returns the first living player in list order, or null when all are dead.
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].GetComponent<CurrentAttributeComponent>().IsAlive)
            {
                return players[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Starts above SPACE_TIME so the very first frameUpdate runs CheckEnemy.
    /// </summary>
    private float timer = 0.2f;
    private int startIndex = 0;

    public void frameUpdate(float delta)
    {
        // Expects at least one player: CheckEnemy indexes players[startIndex], and startIndex is
        // taken modulo players.Count. With three players startIndex cycles 0, 1, 2, 0, so each
        // player's distances are refreshed once every three checks.
        timer += delta;
        if (timer > SPACE_TIME)
        {
            timer = 0;
            CheckEnemy();
            startIndex++;
            startIndex = startIndex % players.Count;
        }
        for (int i = 0; i < players.Count; i++)
        {
            players[i].frameUpdate(delta);
        }
        for (int i = 0; i < boxes.Count; i++)
        {
            boxes[i].frameUpdate(delta);
        }
        // The safe area is ticked only in Endless battles, even when an entity is set.
        if (safeAreaEntity != null && battleData.battleType == BattleType.Endless)
        {
            safeAreaEntity.frameUpdate(delta);
        }
    }

    public void secondUpdate()
    {
        if (safeAreaEntity != null && battleData.battleType == BattleType.Endless)
        {
            safeAreaEntity.secondUpdate();
        }
    }

    public bool isInSafeArea(Vector3 pos)
    {
        // Boss battles count every position as inside the area. Otherwise safeAreaEntity must be
        // set, and the test on squared values is inclusive: radius 10 and an offset of (6, 8) give
        // 100 <= 100, which is inside.
        if (battleData.battleType == BattleType.Boss)
        {
            return true;
        }
        return (pos - safeAreaEntity.GetComponent<MoveComponent>().pos).sqrMagnitude <= safeAreaEntity.radius * safeAreaEntity.radius;
    }

    /// <summary>
    /// heroType is a bit mask that defaults to players plus boxes; isInRange receives each
    /// candidate's position and radius, and only living candidates are returned.
    /// </summary>
    internal List<BaseEntity> GetRangeEntity(Func<Vector3, float, bool> isInRange, int heroType = (int)HeroType.PLAYER | (int)HeroType.BOX)
    {
        List<BaseEntity> ret = new List<BaseEntity>();
        if ((heroType & (int)HeroType.PLAYER) > 0)
        {
            foreach (var item in players)
            {
                MoveComponent moveComponent = item.GetComponent<MoveComponent>();
                if (isInRange(moveComponent.pos, moveComponent.r) && item.GetComponent<CurrentAttributeComponent>().IsAlive)
                {
                    ret.Add(item);
                }
            }
        }
        if ((heroType & (int)HeroType.BOX) > 0)
        {
            foreach (var item in boxes)
            {
                MoveComponent moveComponent = item.GetComponent<MoveComponent>();
                if (isInRange(moveComponent.pos, moveComponent.r) && item.GetComponent<CurrentAttributeComponent>().IsAlive)
                {
                    ret.Add(item);
                }
            }
        }
        return ret;
    }


    private void CheckEnemy()
    {
        // 获取当前循环到的主角index
        BattleEntity currentPlayer = players[startIndex];
        // A dead current player is skipped entirely, so the distances cached for it keep their
        // last values until its next turn while alive.
        if (currentPlayer.GetComponent<CurrentAttributeComponent>().IsDead)
        {
            // 如果当前实体已经死亡了，则不需要计算
            return;
        }
        // 拿到玩家坐标数据
        MoveComponent playerMoveComponent = currentPlayer.GetComponent<MoveComponent>();
        // 循环玩家获取跟玩家的距离判断
        for (int i = 0; i < players.Count; i++)
        {
            if (startIndex == i)
            {
                // 自己不计算
                continue;
            }
            if (players[i].GetComponent<CurrentAttributeComponent>().IsDead)
            {
                // 死了的不需要计算
                continue;
            }
            // 计算距离值
            float distance = (playerMoveComponent.pos - players[i].GetComponent<MoveComponent>().pos).sqrMagnitude;
            // 数值存在两个索引可以取到，且是相等的
            GetDistanceInfo(currentPlayer, players[i]).distance = distance;
            // Mirrors the value into the reverse entry, so the other player also finds this one in
            // its own list.
            GetDistanceInfo(players[i], currentPlayer).distance = distance;
        }
        // 玩家获取所有盒子的距离值
        for (int i = 0; i < boxes.Count; i++)
        {

            if (boxes[i].GetComponent<CurrentAttributeComponent>().IsDead)
            {
                continue;
            }
            // Box distances are stored only under the player, never under the box.
            float distance = (boxes[i].GetComponent<MoveComponent>().pos - playerMoveComponent.pos).sqrMagnitude;
            // 数值存在两个索引可以取到
            GetDistanceInfo(currentPlayer, boxes[i]).distance = distance; ;
        }
    }

    /// <summary>
    /// Returns the existing entry for this ordered pair or creates one, creating the source's
    /// dictionary and list together on first use. A new entry lists player then target in entities
    /// and goes into both containers.
    /// </summary>
    private DistanceInfo GetDistanceInfo(BaseEntity player, BaseEntity target)
    {
        DistanceInfo distanceInfo = GetDistanceInfoBySourceAndTarget(player, target);
        if (distanceInfo == null)
        {
            Dictionary<BaseEntity, DistanceInfo> _distances = null;
            List<DistanceInfo> distanceInfoList = null;
            distances.TryGetValue(player, out _distances);
            if (_distances == null)
            {
                _distances = new Dictionary<BaseEntity, DistanceInfo>();
                distances.Add(player, _distances);
                distanceInfoList = new List<DistanceInfo>();
                distanceList.Add(player, distanceInfoList);
            }
            _distances.TryGetValue(target, out distanceInfo);
            distanceList.TryGetValue(player, out distanceInfoList);
            if (distanceInfo == null)
            {
                distanceInfo = new DistanceInfo();
                // 因为是两个值，因此可以同步给两个no
                distanceInfo.entities.Add(player);
                distanceInfo.entities.Add(target);
                _distances.Add(target, distanceInfo);
                distanceInfoList.Add(distanceInfo);
            }
        }
        return distanceInfo;
    }

    /// <summary>
    /// Only players with more than 2 kills compete. Each kill is worth 100, being alive adds 10,
    /// and a strictly later lastKillTime adds 1. For example, 5 kills while alive scores 510 or 511
    /// and beats 5 kills while dead at 500 or 501, while one extra kill outweighs both bonuses. On
    /// equal scores the earlier player in the list stays, and with no one above 2 kills MVP becomes
    /// null.
    /// </summary>
    public void UpdateMVP()
    {
        int length = players.Count;
        BattleEntity tempPlayer = null;
        for (int i = 0; i < length; i++)
        {
            CurrentAttributeComponent newCurrentAttributeComponent = players[i].GetComponent<CurrentAttributeComponent>();
            if (newCurrentAttributeComponent.killCount <= 2)
            {
                // 击杀次数不大于2的玩家不列入MVP统计
                continue;
            }
            if (tempPlayer == null)
            {
                tempPlayer = players[i];
                continue;
            }
            CurrentAttributeComponent curCurrentAttributeComponent = tempPlayer.GetComponent<CurrentAttributeComponent>();
            //击破数放大100倍
            //击破数相同的话，谁活着谁优先
            //击破数及存活状况相同的话谁后击破也就是lastKillTime值大的优先
            int curScore = curCurrentAttributeComponent.killCount * 100 + (curCurrentAttributeComponent.IsAlive ? 10 : 0) + (curCurrentAttributeComponent.lastKillTime > newCurrentAttributeComponent.lastKillTime ? 1 : 0);
            int newScore = newCurrentAttributeComponent.killCount * 100 + (newCurrentAttributeComponent.IsAlive ? 10 : 0) + (newCurrentAttributeComponent.lastKillTime > curCurrentAttributeComponent.lastKillTime ? 1 : 0);

            tempPlayer = newScore > curScore ? players[i] : tempPlayer;
        }
        MVP = tempPlayer;
    }

    public bool IsMVP(BattleEntity battleEntity)
    {
        // False whenever there is no MVP, including for a null argument.
        return _MVP != null && _MVP == battleEntity;
    }
    public bool IsNotMVP(BattleEntity battleEntity)
    {
        return !IsMVP(battleEntity);
    }
}
