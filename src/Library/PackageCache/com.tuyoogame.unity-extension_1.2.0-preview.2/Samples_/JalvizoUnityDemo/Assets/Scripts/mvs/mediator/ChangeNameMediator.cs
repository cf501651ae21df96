/*
 * Validates a new nickname typed into inputField and applies it after a rewarded video ad.
 * CheckName runs its checks in order and stops at the first failure with a tip from CNConst.
 * OnValueChanged supplies the sensitive-word check against the configured list. The name is stored
 * and committed, and the popup closed, only inside the ad callback.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System;

public class ChangeNameMediator : BaseMediator
{
	public GameObject inputField;
    private string ResultStr;
    private int MaxLimit = 20;
    private int MinLimit = 3;
    private static string[] SentiWords;
   

    public override IPromise DoInit()
	{
		
		return base.DoInit();
	}
    public void CheckName()
    {
        string InputName = inputField.GetComponent<InputField>().text;

        // An empty field closes the popup without a tip.
        if(InputName == "")
        {
            closeUI();
            return;
        }
        if(InputName == app.appData.userInfo.nick)
        {
            ShowErrorTips(CNConst.CN_101);
            return;
        }
        // Length counts UTF-16 chars: 21 is rejected, 20 and 3 pass, and 2 is rejected, all with
        // the same CN_104 tip.
        if (InputName.Length>MaxLimit)
        {
            ShowErrorTips(CNConst.CN_104);
            inputField.GetComponent<InputField>().text = "";
            return;
        }
        if (InputName.Length < MinLimit)
        {
            ShowErrorTips(CNConst.CN_104);
            inputField.GetComponent<InputField>().text = "";
            return;
        }
        
        if (OnValueChanged(InputName))
        {
            app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
            {
                if (isOver)
                {
                    app.appData.userInfo.nick = InputName;
                    app.appData.userInfo.commit();
                    ShowErrorTips(CNConst.CN_102);
                    inputField.GetComponent<InputField>().text = "";
                    closeUI();
                }
            });

         
        }
        else
        {
            ShowErrorTips(CNConst.CN_100);
            inputField.GetComponent<InputField>().text = "";
        }
    }

    public bool OnValueChanged(string t)
    {
        SentiWords = app.configData.SensitiveWordsData;
        if (SentiWords == null)
        {
            return true;
        }
        else {
            foreach (string s in SentiWords)
            {
                // The empty check matters because every string contains an empty string, so a
                // blank entry would otherwise reject every name. A null list accepts everything.
                if (t.Contains(s) && !(s.Equals("")))
                {
                    return false;
                }
            }
            return true;
        }
    }
    void ShowErrorTips(string errorStr)
    {
        app.tipsSystem.Show(errorStr);
    }
    public override IPromise DoStart ()
	{
		return base.DoStart ();
	}

	public override IPromise DoStop()
	{
		GameObject.Destroy (gameObject);
		return base.DoStop ();
	}
    public void closeUI()
	{
		var stage = this.stage;

        stage.RemoveBean (system);
	}
    
}
