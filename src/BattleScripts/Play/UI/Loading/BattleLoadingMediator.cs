/*
 * Fills the battle-loading bar on a fixed three-second clock rather than from real load progress.
 * Each frame adds elapsed time, clamps it at 3 and sets progress to time / 3, which raises
 * PROGRESS_CHANGE and updates the image fill.
 */
using RSG;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BattleLoadingMediator:BaseMediator
{
    [SerializeField]
    private Image progress;
    [SerializeField]
    private Text text;
    private BattleLoadingData loadingData;
    public override IPromise DoInit()
    {
        this.loadingData = (this.systemData as BattleLoadingData);
        regist(this.loadingData, BattleLoadingData.PROGRESS_CHANGE, this.LoadingProgressChange);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Resets the clock so each showing starts from an empty bar.
        this.loadingData.progress = 0f;
        this.loadingData.time = 0f;
        this.loadingData.commit();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        UnityEngine.Object.Destroy(this.gameObject);
        return base.DoStop();
    }

    private void Update()
    {
        // Frames can run before DoInit has bound the data.
        if (loadingData == null)
        {
            return;
        }
        loadingData.time += Time.deltaTime;
        if (loadingData.time >= 3f)
        {
            loadingData.time = 3f;
        }
        // For example, 1.5 seconds gives 0.5; after 3 seconds progress stays at 1 and stops
        // changing.
        loadingData.progress = loadingData.time / 3f;
        loadingData.commit();
    }
    private void LoadingProgressChange(object[] args)
    {
        progress.fillAmount = loadingData.progress;
    }

}
