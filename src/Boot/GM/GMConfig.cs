/// <summary>
/// Static, writable settings for AI count, AI weapon id and career.
/// </summary>
public class GMConfig{

    public static int AI_COUNT = -1;
    public static int AI_WEAPON = 11001;
    public static CareerType AI_Career;

}
