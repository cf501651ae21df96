/// <summary>
/// Target kinds as distinct bits, so several can be OR-ed into one mask.
/// </summary>
public class TargetType
{
    public const int SELF = 1;
    public const int ENEMY = 2;
    public const int BULLET = 4;
    public const int Chest = 8;
    public const int Any = 16;

}
