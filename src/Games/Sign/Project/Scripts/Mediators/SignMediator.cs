/*
 * Runs the sign-in panel. DoInit sets up one SignItemMediator per signContent child and listens
 * for DAY_CHANGE, and DoStart sets the button state. A sign click runs DoSignCmd, shows the
 * reward, and closes the panel once day 7 is reached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignMediator : BaseMediator {

    [SerializeField]
    GameObject BtnParent;
    [SerializeField]
    Button btnSign;
    [SerializeField]
    Button btnClose;
    [SerializeField]
    GameObject recevied;

    [SerializeField]
    GameObject signContent;
    [SerializeField]
    Text doubleTxt;

    bool isNormalPost = false;
    bool isAdPost = false;

    SignInfo data;
    int curDay;

    public override RSG.IPromise DoInit() {
        app.cpsSystem.EventRequest("11001","1");
        app.touchSystem.Regist(btnSign, onSignClick);
        app.touchSystem.Regist(btnClose, onCloseClick);


        InitSignContent();

        regist ( app.appData.signInfo, SignInfo.DAY_CHANGE, OnDayChange );

        return base.DoInit();
    }

    public override RSG.IPromise DoStart() {

        OnDayChange (null);

        return base.DoStart();
    }

    public override RSG.IPromise DoStop() {
        Destroy(gameObject);
        return base.DoStop();
    }
    void OnDayChange ( object[] args ) {
        InitBtnStatus ();
    }


    void onSignClick() {
        // DoSignCmd resolves its promise before returning, with the RewardData it built.
        new DoSignCmd ( app ).Send ().Then ( v => {
            stage.AddSystem ( new RewardSystem ( v as RewardData ) );

            if ( app.appData.signInfo.day == 7 ) {
                stage.RemoveBean ( system );
            }
        } );
    }

    void InitBtnStatus() {
        // When the last sign time falls on today's date, the sign button is hidden and the
        // received mark is shown.
        if (Utils.SameDay(new DateTime (app.appData.signInfo.lastSignTime), DateTime.Now)) {
            recevied.SetActive(true);
            BtnParent.SetActive(false);
        } else {
            recevied.SetActive(false);
            BtnParent.SetActive(true);
        }
    }

    void InitSignContent() {
        // The last child of signContent is not treated as a slot. Every other child needs a
        // SignItemMediator and gets its own index.
        for (int i = 0; i < signContent.transform.childCount - 1; i++) {
            SignItemMediator mediator = signContent.transform.GetChild(i).gameObject.GetComponent<SignItemMediator>();
            system.AddMediator(mediator);
            mediator.InitData(i);
        }

    }

    void onCloseClick() {
        app.cpsSystem.EventRequest("11002","1");
        stage.RemoveBean(system);
    }
}
