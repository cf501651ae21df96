/// <summary>
/// 曝光动作: 延迟一段时间后播放闪亮效果
/// </summary>
public interface ExposureAction
{
    void DoAction(float delayTime);
}
