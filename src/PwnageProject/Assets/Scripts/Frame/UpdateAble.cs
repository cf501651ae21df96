/// <summary>
/// 由 UpdateSystem 驱动：每帧 frameUpdate，每秒 secondUpdate
/// </summary>
public interface UpdateAble
{
    void frameUpdate(float delta);

    void secondUpdate();
}
