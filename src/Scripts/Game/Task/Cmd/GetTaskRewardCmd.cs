/*
 * Grants the reward for one task and records the claim. Send takes the task id as a boxed int in
 * args[0]. An UnCompleted task gets its normal rewards and moves to Rewarded. A Rewarded task with
 * video claims left gets the video rewards, and its vedioCount grows by one. GetReward turns the
 * config item lists into a RewardData: chests are opened by weighted draw, and activity points are
 * fed back through UpdateTaskCmd. After either branch the task and list are committed,
 * TASK_LIST_CHANGE fires and all task data is saved. The promise resolves with the RewardData, or
 * with null when neither branch applied.
 */
using RSG;
using System;
using System.Collections.Generic;
using System.Numerics;

public class GetTaskRewardCmd : MsgCmd
{
    public GetTaskRewardCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "api/doSgin";
    }

    public override void Receive(params object[] args)
    {
       
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        // The cast unboxes directly, so callers must pass an int, not another numeric type.
        int taskId = (int)args[0];
        TaskInfo taskInfo = app.appData.taskData.GetTaskById(taskId);
        RewardData reward = null;
        // Only the state is tested here; callers such as TaskItemMediator are expected to check
        // CanNormalReward before sending.
        if (taskInfo.state == (int)TaskState.UnCompleted)
        {
            //普通奖励
            reward = GetReward(taskInfo.config.Rewards, taskInfo.config.RewardNums, (int)TaskRewardType.Normal);

            // State changes after GetReward, so any UpdateTaskCmd run from activity rewards still
            // sees this task as UnCompleted; the final save below records Rewarded.
            taskInfo.state = (int)TaskState.Rewarded;
            // Analytics events are keyed by the first condition only; Daily_Active tasks are
            // further split by config ID, and IDs other than 9, 10 and 11 send nothing.
            switch (taskInfo.config.Conditions[0])
            {
                case TaskConditionType.Daily_Login:
                    app.cpsSystem.EventRequest("16002", "1");
                    break;
                case TaskConditionType.Daily_Battle_Win:
                    app.cpsSystem.EventRequest("16003", "1");
                    break;
                case TaskConditionType.Daily_Total_Kill:
                    app.cpsSystem.EventRequest("16004", "1");
                    break;
                case TaskConditionType.Daily_Combo_Kill:
                    app.cpsSystem.EventRequest("16005", "1");
                    break;
                case TaskConditionType.Daily_Open_Box:
                    app.cpsSystem.EventRequest("16006", "1");
                    break;
                case TaskConditionType.Daily_New_Merge:
                    app.cpsSystem.EventRequest("16007", "1");
                    break;
                case TaskConditionType.Daily_Merge_Count:
                    app.cpsSystem.EventRequest("16008", "1");
                    break;
                case TaskConditionType.Daily_Equip:
                    app.cpsSystem.EventRequest("16009", "1");
                    break;
                case TaskConditionType.Daily_Active:
                    switch (taskInfo.config.ID)
                    {
                        case 9:
                            app.cpsSystem.EventRequest("16010", "1");
                            break;
                        case 10:
                            app.cpsSystem.EventRequest("16011", "1");
                            break;
                        case 11:
                            app.cpsSystem.EventRequest("16012", "1");
                            break;
                    }
                    break;
            }
        }
        else
        {
            // Once vedioCount reaches VedioCount neither branch runs, reward stays null and only
            // the commit and save below happen.
            if (taskInfo.vedioCount < taskInfo.config.VedioCount)
            {
                //看过广告，领取看广告对应的奖励
                reward = GetReward(taskInfo.config.VedioRewards, taskInfo.config.VedioRewardNums, (int)TaskRewardType.Vedio);

                taskInfo.vedioCount++;
                // Same mapping as the normal claim but with its own event ids; Daily_Active and
                // any other condition type send no event here.
                switch (taskInfo.config.Conditions[0])
                {
                    case TaskConditionType.Daily_Login:
                        app.cpsSystem.EventRequest("17002", "1");
                        break;
                    case TaskConditionType.Daily_Battle_Win:
                        app.cpsSystem.EventRequest("17003", "1");
                        break;
                    case TaskConditionType.Daily_Total_Kill:
                        app.cpsSystem.EventRequest("17004", "1");
                        break;
                    case TaskConditionType.Daily_Combo_Kill:
                        app.cpsSystem.EventRequest("17005", "1");
                        break;
                    case TaskConditionType.Daily_Open_Box:
                        app.cpsSystem.EventRequest("17006", "1");
                        break;
                    case TaskConditionType.Daily_New_Merge:
                        app.cpsSystem.EventRequest("17007", "1");
                        break;
                    case TaskConditionType.Daily_Merge_Count:
                        app.cpsSystem.EventRequest("17008", "1");
                        break;
                    case TaskConditionType.Daily_Equip:
                        app.cpsSystem.EventRequest("17009", "1");
                        break;
                }
            }

        }
        taskInfo.commit();
        // TASK_LIST_CHANGE makes TaskMediator re-sort and reassign its rows, which also redraws
        // each row.
        app.appData.taskData.TaskListChange();
        app.appData.taskData.commit();
        new SaveTaskDataCmd(app).Send();
        promise.Resolve(reward);
        return promise;
    }

    /// <summary>
    /// items and count are parallel lists, so items[j] is an item id and count[j] is its amount;
    /// count must be at least as long as items. Rewards are appended in item order.
    /// </summary>
    private RewardData GetReward(List<int> items, List<int> count, int rewardType)
    {
        List<RewardInfo> finalRewards = new List<RewardInfo>();
        RewardData data = new RewardData
        {
            rewardParam = rewardType,
            rewardList = finalRewards
        };
        for (int j = 0; j < items.Count; j++)
        {
            app.configData.itemConfig.TryGetValue(items[j], out ItemConfig iconfig);
            // Active items never appear in the reward list; their count goes straight into
            // currentActive, whose setter fires ACTIVE_CHANGE for the activity bar.
            if (iconfig.Type != ItemType.Active)
            {
                if (iconfig.Type == ItemType.Chest)
                {
                    //宝箱道具
                    for (int t = 0; t < count[j]; t++)
                    {
                        for (int l = 0; l < iconfig.Param.Count; l++)
                        {
                            var boxList = app.configData.boxByBoxIdConfigs[iconfig.Param[l]];
                            // Only box entries with an empty LevelRange, or one that contains the
                            // player's level, take part in the weighted draw.
                            BoxConfig config = Utils.GetItemByWeight(boxList.FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
                            // A drawn entry with ItemId 0 yields nothing, so a chest can return
                            // fewer rewards than draws.
                            if (config.ItemId != 0)
                            {
                                RewardInfo Reward = new RewardInfo
                                {
                                    ItemId = config.ItemId,
                                    Count = config.ItemNum,
                                    Level = config.Level,
                                    Quality = config.Quality,
                                };
                                finalRewards.Add(Reward);
                            }
                        }
                    }
                    // If several chests set BoxAnim, the last one processed decides animType and
                    // boxType.
                    if (iconfig.BoxAnim > 0)
                    {
                        data.animType = iconfig.BoxAnim;
                        data.boxType = iconfig.Res;
                    }
                }
                else
                {
                    RewardInfo Reward = new RewardInfo
                    {
                        ItemId = items[j],
                        Count = count[j],
                    };
                    finalRewards.Add(Reward);
                }
            }
            else
            {
                app.appData.taskData.currentActive += count[j];
                app.appData.taskData.commit();
                //增加活跃度可能触发每日活跃度任务
                new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Active, 0, count[j]);
            }
        }
        return data;
    }
}
