// Unity stand-in: UnityEngine.Assertions (the game only names the namespace).

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
