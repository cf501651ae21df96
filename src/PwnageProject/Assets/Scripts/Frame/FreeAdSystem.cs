/// <summary>
/// Stores the BaseApp passed to its constructor and declares no other members.
/// </summary>
public class FreeAdSystem
{
    private BaseApp app;

    public FreeAdSystem(BaseApp app)
    {
        this.app = app;
    }
}
