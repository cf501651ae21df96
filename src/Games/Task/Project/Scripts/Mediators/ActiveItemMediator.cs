/*
 * Shows one task reward box and claims it on click. SetTaskInfo binds a TaskInfo and redraws on
 * both its state and progress events. OnStatChange chooses sprites, the finished mark, and the
 * glow and shake animations depending on whether all rewards are taken or the task is complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveItemMediator : BaseMediator {

    public Button Btn;
    public Image Bg;
    public Image Step;
    public Image Box;
    public Text Pro;
    public GameObject Finished;
    public Animation Effect;
    public Animation Shake;
    AnimationState shake1;

    TaskInfo _taskInfo;
    int _index;

    public override RSG.IPromise DoInit () {
        app.touchSystem.Regist ( Btn, OnClick );
        return base.DoInit ();
    }

    public override RSG.IPromise DoStart () {
        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {
        return base.DoStop ();
    }

    void OnClick () {
        // Only a task whose CanNormalReward is true sends the reward command; other clicks do
        // nothing.
        if ( _taskInfo.CanNormalReward () ) {
            new GetTaskRewardCmd ( app ).Send ( _taskInfo.Id ).Then ( reward => {
                stage.AddSystem ( new RewardSystem ( reward as RewardData ) );
            } );
        }
    }

    void OnStatChange ( object[] obj ) {
        shake1 = Shake[ "shake" ];
        Pro.text = _taskInfo.config.ConditionValues[ 0 ].ToString ();
        // Box sprites depend on the slot index: index 0 uses 1001 and any higher index uses 1002,
        // with a g suffix once all rewards are taken.
        if ( _taskInfo.IsAllRewarded () == 1 ) {
            Box.sprite = app.assetSystem.LoadItemIconAsset ( _index >= 1 ? "1002g" : "1001g" );
            Bg.sprite = app.assetSystem.LoadTaskSpriteAsset ( "mubiaodi" );
            Step.sprite = app.assetSystem.LoadTaskSpriteAsset ( "Dengjixuanfuditu" );
            Finished.gameObject.SetActive ( true );
            Effect.gameObject.SetActive ( false );
            // Setting time 0, sampling and then disabling leaves the shake pose at its first frame
            // instead of wherever it stopped.
            shake1.time = 0;
            Shake.Sample ();
            shake1.enabled = false;
            return;
        }
        Finished.gameObject.SetActive ( false );
        Box.sprite = app.assetSystem.LoadItemIconAsset ( _index >= 1 ? "1002" : "1001" );
        if ( _taskInfo.isComplete () == 1 ) {
            Effect.gameObject.SetActive ( true );
            Effect.Play ();
            shake1.enabled = true;

            Bg.sprite = app.assetSystem.LoadTaskSpriteAsset ( "mubiaodi" );
            Step.sprite = app.assetSystem.LoadTaskSpriteAsset ( "Dengjixuanfuditu" );
        } else {
            Bg.sprite = app.assetSystem.LoadTaskSpriteAsset ( "mubiaodi_gray" );
            Step.sprite = app.assetSystem.LoadTaskSpriteAsset ( "Dengjixuanfuditu2" );
            Effect.gameObject.SetActive ( false );
            shake1.time = 0;
            Shake.Sample ();
            shake1.enabled = false;
        }
    }

    /// <summary>
    /// Renders at once rather than waiting for the first event.
    /// </summary>
    public void SetTaskInfo ( TaskInfo task, int index ) {
        _taskInfo = task;
        _index = index;
        regist ( _taskInfo, TaskInfo.STATE_CHANGE, OnStatChange );
        regist ( _taskInfo, TaskInfo.PROGRESS_CHANGE, OnStatChange );
        OnStatChange ( null );
    }
}
