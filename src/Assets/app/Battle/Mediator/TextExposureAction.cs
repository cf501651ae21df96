/*
 * Flashes the Text on its parent object, and the parent's Outline when present, by adding a rising
 * then falling grey to their colours after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TextExposureAction : BaseMediator, ExposureAction
{
    Text text;
    Outline outline;

    Color originalColor;
    Color outlineOriginalColor;

    void Awake()
    {
        // Text and Outline are read from the parent, so this component belongs on a child of the
        // text.
        text = transform.parent.GetComponent<Text>();
        outline = transform.parent.GetComponent<Outline>();
    }

    [ContextMenu("do action")]
    public void DoAction(float delaytime = 0f)
    {
        // Base colours are captured at each call, and the animation adds onto them.
        originalColor = text.color;
        if (outline != null)
        {
            outlineOriginalColor = outline.effectColor;
        }

        StartCoroutine(Action(delaytime));
    }

    IEnumerator Action(float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        Color color = new Color(0, 0, 0, 0);
        // Rises through 0, 50, 100, 150, 200 and 250 out of 255, then falls through 255, 205 and
        // on down to 5. Each of the twelve steps waits 0.035 s, about 0.42 s in all.
        for (int i = 0; i < 255; i += 50)
        {
            float a = i / 255f;

            color.r = color.g = color.b = a;
            text.color = originalColor + color;
            if (outline != null)
            {
                outline.effectColor = outlineOriginalColor + color;
            }
            yield return new WaitForSeconds(0.035f);

        }

        for (int i = 255; i >= 0; i -= 50)
        {
            float a = i / 255f;
            color.r = color.g = color.b = a;
            text.color = originalColor + color;
            if (outline != null)
            {
                outline.effectColor = outlineOriginalColor + color;
            }
            yield return new WaitForSeconds(0.035f);
        }

        yield return null;
    }
}
