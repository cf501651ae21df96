/*
 * Builds the app's subsystems in Awake, ticks UpdateSystem every frame and switches the current
 * BaseStage. Scene objects named by the constants are found once, their roots are kept across
 * scene loads, and they are passed to the systems that use them.
 */
using System;
using RSG;
using UnityEngine;

/// <summary>
/// 应用基类：Awake 中创建所有子系统，Update 中驱动 UpdateSystem，并切换场景业务（BaseStage）。
/// 应用对象与启动场景中的层级、提示、音频、原生回调对象跨场景保留。
/// </summary>
public class BaseApp : MonoBehaviour
{
    //启动场景中的对象名
    private const string BASE_LAYER = "BaseLayer";
    private const string UI_LAYER = "UILayer";
    private const string TOP_LAYER = "TopLayer";
    private const string GLOBAL_MASK = "GlobalMask";
    private const string TIPS = "Tips";
    private const string AUDIO = "AudioSystem";
    private const string ANDROID_CALL = "Android_Call";

    public ConfigData configData;

    public AppData appData { get; private set; }

    public LocalStorageSystem localStorageSystem { get; private set; }
    public UpdateSystem updateSystem { get; private set; }
    public AssetSystem assetSystem { get; private set; }
    public TouchSystem touchSystem { get; private set; }
    public PlatformSystem platformSystem { get; private set; }
    public LayerSystem layerSystem { get; private set; }
    public TipsSystem tipsSystem { get; private set; }
    public AudioSystem audioSystem { get; private set; }
    public DeviceSystem deviceSystem { get; private set; }
    public CpsSystem cpsSystem { get; private set; }
    public AdSystem adSystem { get; private set; }
    public TransitionSystem transitionSystem { get; private set; }

    /// <summary>
    /// 接收原生消息的对象
    /// </summary>
    public Android_Call Android_Call { get; private set; }

    private BaseStage _stage;

    /// <summary>
    /// 当前场景业务
    /// </summary>
    public BaseStage Stage
    {
        get
        {
            return _stage;
        }
    }

    protected virtual void Awake()
    {
        // Keeping the app object alive lets the systems built below outlive scene changes.
        DontDestroyOnLoad(gameObject);

        appData = new AppData();
        localStorageSystem = new LocalStorageSystem();
        updateSystem = new UpdateSystem();
        assetSystem = new AssetSystem();
        touchSystem = new TouchSystem(this);

        // Android_Call is assigned before PlatformSystem is constructed with this app.
        Android_Call = FindSceneObject(ANDROID_CALL).GetComponent<Android_Call>();
        platformSystem = new PlatformSystem(this);

        layerSystem = new LayerSystem(
            FindSceneObject(BASE_LAYER).GetComponent<RectTransform>(),
            FindSceneObject(UI_LAYER).GetComponent<RectTransform>(),
            FindSceneObject(TOP_LAYER).GetComponent<RectTransform>(),
            FindSceneObject(GLOBAL_MASK));
        tipsSystem = new TipsSystem(FindSceneObject(TIPS));
        audioSystem = FindSceneObject(AUDIO).GetComponent<AudioSystem>();
        // Init receives the local storage system created above, so that system has to be created
        // first.
        audioSystem.Init(localStorageSystem);

        deviceSystem = new DeviceSystem();
        cpsSystem = new CpsSystem(this);
        adSystem = new AdSystem(this);
        transitionSystem = new TransitionSystem(this);
    }

    protected virtual void Start()
    {

    }

    void Update()
    {
        // UpdateSystem gets the frame delta from here.
        updateSystem.Update(Time.deltaTime);
    }

    /// <summary>
    /// 切换场景业务：停止当前业务，新业务初始化完成后开始
    /// </summary>
    public void RunWithStage(BaseStage stage, params IData[] data)
    {
        if (_stage != null)
        {
            // The old stage is stopped before the new one takes its place, even if it never
            // finished initializing.
            _stage.DoStop();
        }
        _stage = stage;
        // For a BaseApp that is not a GameApp, the stage's app is null.
        stage.app = this as GameApp;
        // Only the first data item is kept; no data or null data gives null.
        stage.stageData = data != null && data.Length > 0 ? data[0] : null;
        stage.DoInit().Then(() =>
        {
            // If another RunWithStage ran while this stage was initializing, the stale stage is
            // not started.
            if (_stage == stage)
            {
                stage.DoStart();
            }
        }).Catch(e =>
        {
            // Init failures are only logged, so the stage stays current but is never started.
            AppLog.Log(e);
        });
    }

    /// <summary>
    /// 找到启动场景中的对象，并让它跨场景保留
    /// </summary>
    private GameObject FindSceneObject(string name)
    {
        GameObject node = GameObject.Find(name);
        // DontDestroyOnLoad works on root objects, so the whole root of each found object is kept;
        // GameObject.Find sees only active objects, so each named object must exist and be active.
        DontDestroyOnLoad(node.transform.root.gameObject);
        return node;
    }
}
