/*
 * Mediator for the view that ActiveSystem creates: init registers the close button with the touch
 * system, a press removes the owning system from the stage, and stop destroys the view's game
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveMediator : BaseMediator
{
    public Sprite[] Sprites = new Sprite[3];
    public Image ActiveImg;
    public Button BtnClose;
    public override RSG.IPromise DoInit() {
        app.touchSystem.Regist(BtnClose,OnBtnCloseClickHandler);
        return base.DoInit();
    }

    public void setData(){
     
    }
    
    public override RSG.IPromise DoStart() {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop() {
      Destroy(this.gameObject);
        return base.DoStop();
    }

    //点击事件
    void OnBtnCloseClickHandler()
    {
       stage.RemoveBean(system);
    }

}
