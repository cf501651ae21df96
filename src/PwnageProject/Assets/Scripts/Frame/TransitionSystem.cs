/*
 * A transition view that is built once and reused. It is shown with one numbered style child and a
 * tip text, and closed no earlier than a minimum time after the last Show. While visible, it is
 * registered with the update system so frameUpdate can count elapsed time and finish a delayed
 * Hide.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 过场界面：Show 打开（type 选择样式：3 启动，2 进入战斗；tip 为提示文字），Hide 关闭。
/// time 为最短显示时间（秒）：Hide 在显示满 time 秒后才真正关闭。
/// </summary>
public class TransitionSystem : UpdateAble
{
    private const string VIEW_PATH = "Transition/Prefabs/TransitionView";

    private BaseApp app;

    private GameObject view;
    private Text tipText;
    private GameObject typeNode;

    /// <summary>
    /// 最短显示时间
    /// </summary>
    public float time = 0;

    private float showTime;
    private bool isHiding;

    public TransitionSystem(BaseApp app)
    {
        this.app = app;
    }

    public void Show(int type, string tip)
    {
        if (view == null)
        {
            view = GameObject.Instantiate(app.assetSystem.LoadGameObject(VIEW_PATH));
            view.transform.SetParent(app.layerSystem.topLayer, false);
            tipText = view.transform.Find("Tip").GetComponent<Text>();
        }
        if (typeNode != null)
        {
            typeNode.SetActive(false);
        }
        // A missing Type child leaves no style node active instead of failing.
        Transform node = view.transform.Find("Type" + type);
        typeNode = node != null ? node.gameObject : null;
        if (typeNode != null)
        {
            typeNode.SetActive(true);
        }
        tipText.text = tip != null ? tip : "";
        view.SetActive(true);
        showTime = 0;
        isHiding = false;
        app.updateSystem.regist(this);
    }

    public void Hide()
    {
        // Hide is ignored when the view was never shown or is already hidden.
        if (view == null || !view.activeSelf)
        {
            return;
        }
        isHiding = true;
        // With time at 2 and Hide called at 0.5 seconds, the close is put off until the first
        // frame where showTime reaches 2.
        if (showTime >= time)
        {
            Close();
        }
    }

    private void Close()
    {
        isHiding = false;
        // Resetting time means a minimum set for one showing does not carry over to the next; set
        // it before calling Hide.
        time = 0;
        view.SetActive(false);
        app.updateSystem.unregist(this);
    }

    public void frameUpdate(float delta)
    {
        showTime += delta;
        if (isHiding && showTime >= time)
        {
            Close();
        }
    }

    public void secondUpdate()
    {

    }
}
