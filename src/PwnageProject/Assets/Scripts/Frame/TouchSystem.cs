/*
 * Attaches UI listeners to buttons and toggles. Each listener plays the shared click sound through
 * app.audioSystem and then runs the caller's handler.
 */
using System;
using UnityEngine.UI;

public class TouchSystem
{
    private BaseApp app;

    public TouchSystem(BaseApp app)
    {
        this.app = app;
    }

    public void Regist(Button button, Action handler)
    {
        button.onClick.AddListener(() =>
        {
            this.app.audioSystem.PlayClickSound();
            handler.Invoke();

        });
    }

    public void Regist(Toggle toggle, Action<bool> handler)
    {
        // Fires on every value change, including changes made by setting isOn in code, so the
        // click sound plays then too.
        toggle.onValueChanged.AddListener((bool isTrue) =>
        {
            this.app.audioSystem.PlayClickSound();
            handler.Invoke(isTrue);

        });
    }
}
