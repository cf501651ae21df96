/*
 * Abstract command bound to the game app. Subclasses implement Send, which returns a promise with
 * the result; routing names default to empty strings, and Receive does nothing.
 */
using RSG;

/// <summary>
/// 命令基类。GetMain/GetSub 是服务器路由（本游戏的命令都在本地完成），Send 执行命令。
/// </summary>
public abstract class MsgCmd
{
    protected GameApp app;

    /// <summary>
    /// 失败后是否重试及重试次数
    /// </summary>
    public bool CanRetry = false;
    public int repeatTimes = 0;

    public MsgCmd(GameApp _app)
    {
        this.app = _app;
    }

    public virtual string GetMain()
    {
        return "";
    }

    public virtual string GetSub()
    {
        return "";
    }

    public virtual void Receive(params object[] args)
    {

    }

    public abstract IPromise<object> Send(params object[] args);
}
