/*
 * Holds per-battle map state and drives two timers from elapsed battle time each frame. Periodic
 * reports flush battle counters to the cps system at fixed 30-second marks. Air drops follow
 * config.AirDropTimes: each entry starts a 10-second wait, a start event fires when under 6
 * seconds remain, and when the wait ends destroyed boxes are reset and dropped over a 2-second
 * phase. Property setters publish change events only when values differ.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using System;

public class MapInfo : IData
{
    public List<ItemConfig> props;
    public List<ItemConfig> boxes;
    private BattleData battleData;
    public MapConfig config;
    private GameApp app;
    public int totalEnemyCount;

    public const string REBIRTH_CHANGE = "rebirth-change";
    private int _enemyCount;
    /// <summary>
    /// Any change fires rebirth-change through rebirthChange, which can also be called directly.
    /// </summary>
    public int enemyCount
    {
        get { return _enemyCount; }
        set {
            if(_enemyCount != value)
            {
                _enemyCount = value;
                rebirthChange();
            }
        }
    }

    public void rebirthChange()
    {
        changeProperty(REBIRTH_CHANGE);
    }

    public const string AIR_DROP_WAIT_CHANGE = "air-drop-wait-change";
    private float _airDropWaitTime;
    /// <summary>
    /// Greater than zero is the wait before a drop; below zero triggers the drop phase, and 0 means
    /// idle.
    /// </summary>
    public float airDropWaitTime
    {
        get => _airDropWaitTime;
        set
        {
            if(_airDropWaitTime != value)
            {
                _airDropWaitTime = value;
                changeProperty(AIR_DROP_WAIT_CHANGE);
            }
        }
    }
    public const string AIR_DROP_CHANGE = "air-drop-change";
    /// <summary>
    /// Drop-phase countdown; 0 means idle and also marks that the next drop phase has not started
    /// yet.
    /// </summary>
    private float _airDropTime;
    public float airDropTime
    {
        get => _airDropTime;
        set
        {
            if (_airDropTime != value)
            {
                _airDropTime = value;
                changeProperty(AIR_DROP_CHANGE);
            }
        }
    }
    /// <summary>
    /// Index of the next entry in config.AirDropTimes.
    /// </summary>
    private int step;
    /// <summary>
    /// Set when a wait starts, so the start-air-drop event fires only once per drop.
    /// </summary>
    private bool playerSound;

    public MapInfo(GameApp app, BattleData battleData)
    {
        props = new List<ItemConfig>();
        boxes = new List<ItemConfig>();
        // Report thresholds in seconds since battle start, one every 30 seconds.
        ReportTimeInterval = new List<int>
        {
            30,
            60,
            90,
            120,
            150,
            180,
            210,
            240,
            270,
            300
        };
        this.app = app;
        this.battleData = battleData;
        
    }
    private List<int> ReportTimeInterval;
    private int ReportIndex;
    /// <summary>
    /// For each battle counter above zero, resets it and adds an entry with value 1 for its code,
    /// so the report records whether the event happened in the interval rather than how often; then
    /// sends all the data under the batch code.
    /// </summary>
    private void Report()
    {
        if (battleData.OpenBoxCount > 0)
        {
            battleData.OpenBoxCount = 0;
            app.cpsSystem.AddData2ReportJson("930001", "1");
        }
        if (battleData.KillCount > 0)
        {
            battleData.KillCount = 0;
            app.cpsSystem.AddData2ReportJson("930002", "1");
        }
        if (battleData.PopSkillCount > 0)
        {
            battleData.PopSkillCount = 0;
            app.cpsSystem.AddData2ReportJson("930003", "1");
        }
        if (battleData.ChooseSKillCount > 0)
        {
            battleData.ChooseSKillCount = 0;
            app.cpsSystem.AddData2ReportJson("930004", "1");
        }
        if (battleData.OnlyKnife > 0)
        {
            battleData.OnlyKnife = 0;
            app.cpsSystem.AddData2ReportJson("930005", "1");
        }
        if (battleData.Damage > 0)
        {
            battleData.Damage = 0;
            app.cpsSystem.AddData2ReportJson("930006", "1");
        }
        if (battleData.DeadCount > 0)
        {
            battleData.DeadCount = 0;
            app.cpsSystem.AddData2ReportJson("930007", "1");
        }
        if (battleData.ReviveTimes > 0)
        {
            battleData.ReviveTimes = 0;
            app.cpsSystem.AddData2ReportJson("930008", "1");
        }
        app.cpsSystem.ReportBattleAllData("930100");
    }
    public void frameUpdate(float delta)
    {
        // DateTime ticks are 100 ns, so dividing by ten million gives elapsed seconds.
        float nowTime = (DateTime.Now.Ticks - battleData.startTime.Ticks) / 10000000.0f;
        // At most one report per frame; the guard stops before the last index, so reports run at
        // 30 through 270 seconds.
        if (ReportIndex < ReportTimeInterval.Count - 1)
        {
            if (nowTime > ReportTimeInterval[ReportIndex])
            {
                Report();
                ReportIndex += 1;
            }
        }

        if (step < config.AirDropTimes.Count)
        {
            // Each passed entry starts the 10-second wait, advances to the next entry and arms the
            // start event.
            if (nowTime  > config.AirDropTimes[step])
            {
                airDropWaitTime = 10f;
                step++;
                playerSound = true;
            }
        }
        if(airDropWaitTime>0)
        {
            airDropWaitTime -= delta;
            commit();
        }
        // Fires once, about 4 seconds into the wait, when under 6 seconds remain.
        if (airDropWaitTime < 6 && playerSound)
        {
            playerSound = false;
            startAirDrop();
        }
            
        // Drop phase: on the first frame, with airDropTime still 0, it is set to 2 and every box
        // whose hp is 0 or less is restarted.
        if (airDropWaitTime <0)
        {
            if(airDropTime == 0)
            {
                airDropTime = 2f;
                for (int i = 0; i < battleData.entityComponent.boxes.Count; i++)
                {
                    BoxEntity boxEntity = battleData.entityComponent.boxes[i];
                    boxEntity.GetComponent<AttributeComponent>();
                    if (boxEntity.GetComponent<CurrentAttributeComponent>().hp <= 0)
                    {
                        // Pending delay and down actions are interrupted before StartDrop, the box
                        // is placed at height 0.06, and its AirDropAction is reset to a 2-second
                        // run and queued again.
                        boxEntity.GetAction<InterruptDelayAction>().Interrupt();
                        boxEntity.GetAction<BoxDownAction>().Interrupt();
                        MoveComponent moveComponent = boxEntity.GetComponent<MoveComponent>();
                        boxEntity.StartDrop();
                        boxEntity.commit();
                        moveComponent.pos = new UnityEngine.Vector3(moveComponent.pos.x, 0.06f, moveComponent.pos.z);
                        moveComponent.commit();
                        AirDropAction action = boxEntity.GetAction<AirDropAction>();
                        action.duration = 2f;
                        action.isComplete = false;
                        boxEntity.AddAction(action);
                    }
                }
            }
            airDropTime -= delta;
            commit();
            // When the 2 seconds run out both timers return to 0, so this block stays idle until
            // the next wait.
            if (airDropTime < 0)
            {
                airDropTime = 0;
                airDropWaitTime = 0;
                commit();
            }
        }

    }

    public void secondUpdate()
    {
       
    }

    public const string START_AIR_DROP = "Start-Air-Drop";
    private void startAirDrop()
    {
        changeProperty(START_AIR_DROP);
    }
}
