/*
 * Guide step 2, fixed to number 2 whatever the inherited step field holds. When shown, it hides
 * its Image and listed objects for one second, then shows them and stops joystick updates. Closing
 * cancels a pending show and turns joystick updates back on before hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Step2Mediator : UIStepBase
{
    [SerializeField]
    private List<GameObject> objects;

    protected override void showGuide(object[] obj)
    {
        int index = (int)obj[0];
        if (IsThisStep(index))
        {
            gameObject.SetActive(true);
            GetComponent<Image>().enabled = false;
            // The joystick is found again on each show, so a close before any show leaves it
            // untouched.
            joystickMediator = app.Stage.GetBean<FightUISystem>().GetBean<JoystickMediator>();
            SetChildActive(false);
            // Invoke and CancelInvoke use the method name as a string, so renaming show breaks
            // both with no compile error.
            Invoke("show", 1);
        }
    }

    private void SetChildActive(bool isShow)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].SetActive(isShow);
        }
    }

    void show()
    {
        GetComponent<Image>().enabled = true;
        joystickMediator.isCanUpdate = false;
        SetChildActive(true);
    }

    private JoystickMediator joystickMediator;

    protected override bool IsThisStep(int index)
    {
        return index == 2;
    }

    protected override void close(object[] obj)
    {
        int index = (int)obj[0];
        if (IsThisStep(index))
        {
            closeSelf(obj);
        }
    }

    protected override void closeSelf(object[] obj)
    {
        // Also cancels the delayed show, so closing within the first second leaves everything
        // hidden and the joystick active.
        if (joystickMediator != null)
        {
            CancelInvoke("show");
            joystickMediator.isCanUpdate = true;
        }
        base.closeSelf(obj);
    }
}
