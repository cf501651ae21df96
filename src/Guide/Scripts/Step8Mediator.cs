/*
 * Guide step 8 moves its highlight to the startGame object: its local position plus its parent's
 * anchoredPosition, dropping z. For example, (10, 20) plus (100, 0) gives (110, 20). This happens
 * for any index before the usual step check.
 */
using UnityEngine;

public class Step8Mediator : UIStepBase
{
    [SerializeField]
    private RectTransform rectTransform;

    protected override void showGuide(object[] obj)
    {
        GameObject go = GameObject.Find("startGame");
        if (go != null)
        {
            Vector3 position = go.GetComponent<RectTransform>().localPosition;
            Vector2 position_ = new Vector2(position.x, position.y);
            Vector2 parentPosition = go.transform.parent.GetComponent<RectTransform>().anchoredPosition;
            rectTransform.anchoredPosition = position_ + parentPosition;
        }
        base.showGuide(obj);
    }
}
