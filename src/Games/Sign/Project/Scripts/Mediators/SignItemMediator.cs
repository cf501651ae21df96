/*
 * Shows one day slot of the sign-in panel, where slot index i stands for day i + 1. InitData binds
 * the shared SignInfo and re-renders on DAY_CHANGE. CheckItemIcon darkens days already reached and
 * lights the next day while today's sign-in is still open.
 */
using System;
using UnityEngine;

public class SignItemMediator : BaseMediator {

    public GameObject SignDay_light;
    public GameObject Black;

    SignInfo signInfo;
    SignConfig config;

    int id = -1;
    int quality = -1;
    int index;
    public override RSG.IPromise DoInit () {

        return base.DoInit ();
    }

    public override RSG.IPromise DoStart () {

        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {

        if ( signInfo != null ) {
            unregist ( signInfo, SignInfo.DAY_CHANGE, CheckItemIcon );
        }
        return base.DoStop ();
    }

    public void InitData ( int index ) {
        this.index = index;

        signInfo = app.appData.signInfo;

        app.configData.signConfig.TryGetValue ( (index + 1), out config );

        // Unregistering first keeps a repeated InitData call from adding a second handler.
        if ( signInfo != null ) {
            unregist ( signInfo, SignInfo.DAY_CHANGE, CheckItemIcon );
            regist ( signInfo, SignInfo.DAY_CHANGE, CheckItemIcon );
        }

        CheckItemIcon ();
    }

    void CheckItemIcon ( params object[] args ) {
        int dataIndex = ( index+1 );
        // With day 3 and no sign-in yet today, the slots for days 1 and 2 are darkened and day 4
        // gets the highlight.
        if ( dataIndex < signInfo.day) {
            Black.SetActive(true);
        } else if (dataIndex == signInfo.day) {
            DateTime lastSignDate = new DateTime(signInfo.lastSignTime);
            // The second test compares only the day-of-month numbers of the two dates.
            if (Utils.SameDay(lastSignDate, DateTime.Now) || lastSignDate.Day < DateTime.Now.Day) {
                Black.SetActive(true);
                SignDay_light.SetActive(false);
            } else {
                Black.SetActive(false);

            }
        } else {
            Black.SetActive(false);
            if (dataIndex == (signInfo.day + 1) && !Utils.SameDay(new DateTime (app.appData.signInfo.lastSignTime), DateTime.Now) ) {
                SignDay_light.SetActive(true);
            } else {
                SignDay_light.SetActive(false);
            }
        }
    }
}
