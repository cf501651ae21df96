/// <summary>
/// String constants for GameObject tag names; the EXP field's value is spelled Exp.
/// </summary>
public class GameObjectTag
{
    public const string Bullet = "Bullet";
    public const string Plane = "Plane";
    public const string Obstacle = "Obstacle";
    public const string Player = "Player";
    public const string Enemy = "Enemy";
    public const string EXP = "Exp";
    public const string Recovery = "Recovery";
}
