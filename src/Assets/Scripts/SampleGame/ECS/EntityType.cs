/// <summary>
/// Integer codes for entity kinds; the values are distinct powers of two.
/// </summary>
public class EntityType
{
    public const int Hero = 1;
    public const int Chest = 2;
    public const int PropItem = 4;
}
