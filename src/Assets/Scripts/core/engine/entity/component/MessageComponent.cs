/*
 * Keeps a two-line message window. ShowMessage queues a line in waitText and then refreshes
 * showText, and each refresh drops the oldest visible line once two are shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageComponent : IData, IComp
{
    public List<string> waitText = new List<string>();
    public List<string> showText = new List<string>();

    public void ShowMessage(string str)
    {
        waitText.Add(str);
        SetShowText();
    }

    private void SetShowText()
    {
        int maxCount = 2;
        if (showText.Count >= maxCount)
        {
            showText.RemoveAt(0);
        }

        // The bound is recomputed as showText grows, so each call moves at most one waiting line.
        // For example, with 0 lines shown the first pass brings the count to 1 and the bound drops
        // to 1, which ends the loop.
        for (int i = 0; i < maxCount - showText.Count; i++)
        {
            if (waitText.Count > 0)
            {
                string str = waitText[0];
                showText.Add(str);
                waitText.RemoveAt(0);
            }
        }

        changeProperty(SHOW_MESSAGE);
    }

    public const string SHOW_MESSAGE = "show-message";
}
