/*
 * Shows a one-off coin gain: SetData writes "+" with the formatted amount, restarts the tips
 * animation and hides the object 1.5 s later, and DoStop cancels that pending hide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYVITRA
{
    public class MoneyTipMediator : BaseMediator
    {
        public Text count;
        public Animator anim;

        public void SetData(string num)
        {
            count.text = "+" + BigNumUtils.ToString(num, 2);
            anim.Play("tips", 0, 0);
            Invoke("hideTips", 1.5f);

        }


        public override RSG.IPromise DoInit()
        {
            return base.DoInit();
        }

        private void hideTips()
        {
            gameObject.SetActive(false);

        }

        public override RSG.IPromise DoStart()
        {
            return base.DoStart();
        }
        public override RSG.IPromise DoStop()
        {
            CancelInvoke();
            return base.DoStop();
        }
    }
}
