/*
 * Formats one attribute line as the name followed by two spaces and the value. A type 2 value is a
 * fraction shown as a percent with one decimal, so 0.125 gives "12.5%". Other values with a
 * fractional part show one decimal, and whole values print as is.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class AttributeItemMeditor : BaseMediator
{
    [SerializeField]
    private Text num;
    [SerializeField]
    private Image icon;
   
    public void SetAttribute(int type,string name, float value,int icon)
    {
        if (type == 2)
        {
            num.text = name + "  " + (value * 100).ToString("#0.0") + "%";
        }
        else
        {
            // For a negative fraction, value % 1 is negative (-1.5 % 1 is -0.5), so such values
            // take the plain formatting.
            if(value % 1 > 0)
            {
                num.text = name + "  " + (value).ToString("#0.0");
            }
            else
            {
                num.text = name + "  " + (value);
            }            
        }
    }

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
        return base.DoStop();
    }
}
