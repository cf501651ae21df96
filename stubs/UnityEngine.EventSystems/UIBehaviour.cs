// Unity stand-in: UIBehaviour, the base of the UI components (IsActive, IsDestroyed).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // Active and enabled: only then does a UI component take input.
        public virtual bool IsActive() => isActiveAndEnabled;

        // True once the component (or its GameObject) has been destroyed.
        public bool IsDestroyed() => this == null;
    }
}
