// Unity stand-in: Selectable, the base of Button/Toggle/Slider/InputField/Dropdown (interactable, colors, image).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        Image m_Image;

        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        // The Image drawn for the control: the one on its own GameObject, as Unity wires it when added.
        public Image image
        {
            get
            {
                if (m_Image == null) m_Image = GetComponent<Image>();
                return m_Image;
            }
            set => m_Image = value;
        }

        public virtual bool IsInteractable() => interactable;
    }
}
