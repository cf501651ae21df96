/// <summary>
/// 可被打断的行为
/// </summary>
public interface IInterrupt
{
    bool isInterrupt { get; }

    void Interrupt();
}
