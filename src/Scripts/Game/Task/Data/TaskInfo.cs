/*
 * Holds one task's runtime state: its Id, claim state, video claim count, per-condition progress
 * and the attached config. A task moves from UnCompleted to Rewarded on its normal claim. After
 * that it allows video claims until vedioCount reaches config.VedioCount. The state and vedioCount
 * setters fire their events only when the value changes. Progress edits fire nothing, so callers
 * call changeProgress.
 */
using System.Collections.Generic;

public class TaskInfo : IData
{
    public static string STATE_CHANGE = "state-change";
    public static string VEDIO_CHANGE = "vedio-change";
    public static string PROGRESS_CHANGE = "progress-change";

    public int Id;
    int _state;
    int _vedioCount;
    public List<int> progress;
    [System.NonSerialized]
    public TaskConfig config;

    public int state
    {
        get { return _state; }
        set
        {
            if (value != _state)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    public int vedioCount
    {
        get { return _vedioCount; }
        set
        {
            if (_vedioCount != value)
            {
                _vedioCount = value;
                changeProperty(VEDIO_CHANGE);
            }
        }
    }

    public TaskInfo()
    {
    }

    /// <summary>
    /// Returns 1 only if every progress[i] is at least ConditionValues[i]; for example progress [5,
    /// 2] against [5, 3] gives 0. progress needs one slot per condition.
    /// </summary>
    public int isComplete()
    {
        for (int i = 0; i < config.Conditions.Count; i++)
        {
            if(config.ConditionValues[i] > progress[i])
            {
                return 0;
            }
        }
        return 1;
    }

    public bool CanNormalReward()
    {
        return state == (int)TaskState.UnCompleted && isComplete() == 1;
    }

    public bool CanVedioReward()
    {
        return state == (int)TaskState.Rewarded && vedioCount < config.VedioCount;
    }

    public int IsAllRewarded()
    {
        if (state == (int)TaskState.Rewarded && vedioCount == config.VedioCount)
        {
            return 1;
        }
        return 0;
    }

    public void changeProgress()
    {
        changeProperty(PROGRESS_CHANGE);
    }
}
