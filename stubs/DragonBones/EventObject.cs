// DragonBones stand-in: EventObject, the event an armature dispatches to its listeners.
namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string COMPLETE = "complete";       // a finite play ended
        public const string FRAME_EVENT = "frameEvent";  // a frame event of the art's timeline (no art here: never sent)

        public string name;        // the animation's name (frame events: the event's name)
    }
}
