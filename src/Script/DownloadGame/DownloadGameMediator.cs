/*
 * Shows a download prompt whose main button stays hidden until its icon image has loaded. A press
 * reads download state 2: state 1 counts the download, reports events, calls downloadApk(2) and
 * closes the system, and state 2 shows a tip. DoStart raises the ad interval to its maximum and
 * DoStop restores it.
 */
using RSG;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DownloadGameMediator : BaseMediator
{
    public Button BtnNormal;
    public Button BtnClose;

    long shouYouClickTime = 0;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal, this.BtnNormalClick);
        app.touchSystem.Regist(BtnClose, this.BtnCloseClick);
        BtnNormal.gameObject.SetActive(false);

        // A new GUID in the query string makes each request a distinct address, so a cached image
        // is not reused.
        new ImageMsgCmd(app).Send("https://cdn.example/download_icon.png?" + Guid.NewGuid().ToString()).Then((Sprite t) =>
        {
            BtnNormal.gameObject.SetActive(true);
            BtnNormal.GetComponent<Image>().overrideSprite = t;
        });

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.cpsSystem.EventRequest("910010", "1");
        app.adSystem.SetMaxAdInterval();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.adSystem.RestoreAdInterval();
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }

    void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    void BtnNormalClick()
    {
        // shouYouClickTime holds the ticks of the last accepted press, so presses within 3 seconds
        // of it are ignored. Its starting value of 0 is year 1, so the first press always passes.
        if ((DateTime.Now - new DateTime(shouYouClickTime)).TotalSeconds < 3)
        {
            return;
        }
        shouYouClickTime = DateTime.Now.Ticks;

        switch (app.platformSystem.getDownloadState(2))
        {
            case 1:
                app.appData.userInfo.downloadShouYouCount++;
                app.cpsSystem.EventRequest("910011", "1");
                app.platformSystem.reportEvent("skip_press2");
                app.platformSystem.downloadApk(2);
                stage.RemoveBean(system);
                break;
            case 2:
                app.tipsSystem.Show("正在下载中...");
                break;
        }
    }
}
