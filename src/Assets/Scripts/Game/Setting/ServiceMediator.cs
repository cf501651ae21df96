/*
 * Contact panel: shows the platform contact text, copies it to the clipboard on request, and opens
 * the privacy page when the platform has one. Closing removes only this mediator from its system;
 * DoStop destroys the panel's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class ServiceMediator : BaseMediator
{
    [SerializeField] Button btnClose = null;
    [SerializeField] Button btnCopy = null;
    [SerializeField] Button btnPrivacy = null;
    [SerializeField] Text TextEmail;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, OnCloseBtnClick);
        app.touchSystem.Regist(btnCopy, OnCopyBtnClick);
        app.touchSystem.Regist(btnPrivacy, OnPrivacyBtnClick);

        TextEmail.text = app.platformSystem.platformInfo.Contact;
        // The privacy button is shown only when platformInfo.IsHavePrivacy is set.
        btnPrivacy.gameObject.SetActive(app.platformSystem.platformInfo.IsHavePrivacy);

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


    void OnCloseBtnClick()
    {
        system.RemoveBean(this);
    }

    void OnCopyBtnClick()
    {
        app.platformSystem.SetClipboardData(app.platformSystem.platformInfo.Contact);
    }

    void OnPrivacyBtnClick()
    {
        app.platformSystem.OpenPrivacy();
    }
}
