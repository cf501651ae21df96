// Unity stand-in: RawImage (the game only holds a reference to one).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
