/*
 * Holds the quality background, icon, quality label and level text of one newbie preview card,
 * which NewbieEquipMediator fills in; stopping it destroys the card's object.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class NewbieItemMediator : BaseMediator
{
    public Image QualityBG;
    public Image Icon;
    public Image QualityName;
    public Text Lv;
    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(this.gameObject);
        return base.DoStop();
    }
}
