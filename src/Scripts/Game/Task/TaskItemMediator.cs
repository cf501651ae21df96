/*
 * Drives one row in the task list. TaskMediator assigns a TaskInfo through the write-only taskInfo
 * property, which moves the state and video listeners to the new task and redraws the row.
 * OnStateChange fills the name, per-condition progress, status label, red dot, ad badge and reward
 * preview from the task's claim state. A click claims the normal reward directly. Otherwise, after
 * a finished rewarded video, it claims the video reward. Both paths then hand the RewardData to a
 * new RewardSystem.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class TaskItemMediator : BaseMediator
{
    public Text TaskName;
    public Text TaskPro;
    public GameObject DiamondIcon;
    public GameObject ActiveIcon;
    public Text DiamondTxt;
    public Text ActiveTxt;
    public Text StateTxt;
    public GameObject RedPoint;
    public Button Btn;
    public GameObject Ad;
    TaskInfo _taskInfo;
    public override IPromise DoInit()
    {
        // The button is registered once here; OnClick reads whichever task is current, so taskInfo
        // must be set before the button can be pressed.
        app.touchSystem.Regist(Btn, OnClick);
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

    private void OnClick()
    {
        // Normal claims take priority, matching the label order in OnStateChange.
        if (_taskInfo.CanNormalReward())
        {
            new GetTaskRewardCmd(app).Send(_taskInfo.Id).Then(reward =>
            {
                //领取任务后领取奖励
                stage.AddSystem(new RewardSystem(reward as RewardData));
            });
        }
        else if(_taskInfo.CanVedioReward())
        {
            // The reward is requested only when the callback reports isOver as true; an unfinished
            // ad grants nothing.
            app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
            {
                if (isOver)
                {
                    new GetTaskRewardCmd(app).Send(_taskInfo.Id).Then(reward =>
                    {
                        //领取任务后领取奖励
                        stage.AddSystem(new RewardSystem(reward as RewardData));
                    });
                }
            });
        }
    }

    public TaskInfo taskInfo
    {
        set
        {
            if(_taskInfo != null)
            {
                unregist(_taskInfo, TaskInfo.STATE_CHANGE, OnStateChange);
                unregist(_taskInfo, TaskInfo.VEDIO_CHANGE, OnStateChange);
            }
            _taskInfo = value;
            // Progress changes are not listened to here; rows refresh because UpdateTaskCmd fires
            // TASK_LIST_CHANGE and TaskMediator reassigns every task.
            regist(_taskInfo, TaskInfo.STATE_CHANGE, OnStateChange);
            regist(_taskInfo, TaskInfo.VEDIO_CHANGE, OnStateChange);
            OnStateChange();
        }
    }

    private void OnStateChange(object[] obj = null)
    {
        TaskName.text = _taskInfo.config.Name;
        string proStr = "";
        for (int i = 0; i < _taskInfo.config.Conditions.Count; i++)
        {
            // Example: progress [3, 10] against targets [5, 10] renders "3/5" and "10/10" on two
            // lines.
            proStr += _taskInfo.progress[i] + "/" + _taskInfo.config.ConditionValues[i];
            if (_taskInfo.config.Conditions.Count > (i + 1))
            {
                //不是最后一个要换行
                proStr += "\n";
            }
        }

        TaskPro.text = proStr;
        RedPoint.SetActive(_taskInfo.CanNormalReward() || _taskInfo.CanVedioReward());
        // Label priority is normal claim, then video claim, then fully rewarded, otherwise not yet
        // done.
        StateTxt.text = _taskInfo.CanNormalReward() ? "领取" : _taskInfo.CanVedioReward() ? "再次领取" : _taskInfo.IsAllRewarded() == 1 ? "已领取" : "待完成";
        Btn.interactable = _taskInfo.CanNormalReward() || _taskInfo.CanVedioReward();
        // Both reward slots are cleared first so that a row reused for another task shows no stale
        // values.
        DiamondIcon.SetActive(false);
        ActiveIcon.SetActive(false);
        DiamondTxt.text = "";
        ActiveTxt.text = "";
        Ad.SetActive(_taskInfo.CanVedioReward());
        // Before the normal claim the preview shows the normal rewards; afterwards it shows the
        // video rewards.
        if (_taskInfo.state == (int)TaskState.UnCompleted)
        {
            for (int i = 0; i < _taskInfo.config.Rewards.Count; i++)
            {
                int itemId = _taskInfo.config.Rewards[i];
                // Only item ids 888 and 777 are shown, in the diamond and active slots. Other ids
                // are ignored, and a repeated id keeps its last amount.
                if(itemId == 888)
                {
                    DiamondTxt.text = "" + _taskInfo.config.RewardNums[i];
                    DiamondIcon.SetActive(true);
                }
                else if(itemId == 777)
                {
                    ActiveTxt.text = "" + _taskInfo.config.RewardNums[i];
                    ActiveIcon.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < _taskInfo.config.VedioRewards.Count; i++)
            {
                int itemId = _taskInfo.config.VedioRewards[i];
                if (itemId == 888)
                {
                    DiamondTxt.text = "" + _taskInfo.config.VedioRewardNums[i];
                    DiamondIcon.SetActive(true);
                }
                else if (itemId == 777)
                {
                    ActiveTxt.text = "" + _taskInfo.config.VedioRewardNums[i];
                    ActiveIcon.SetActive(true);
                }
            }
        }
    }
}
