/// <summary>
/// Every assignment raises PLAY_SOUND with the id, even when the same id is set again.
/// </summary>
public class SoundComponent : IData, IComp
{
    public static string PLAY_SOUND = "play-sound";


    private string _soundId;
    public string soundId
    {
        get {
            return _soundId;
        }
        set
        {
            _soundId = value;
             changeProperty(PLAY_SOUND, soundId);
        }
    }
}
