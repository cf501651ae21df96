// Unity stand-in: Image (sprite, overrideSprite, fillAmount, SetNativeSize).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        // The sprite shown: the override when set, else sprite.
        public Sprite overrideSprite
        {
            get => m_OverrideSprite != null ? m_OverrideSprite : sprite;
            set => m_OverrideSprite = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        // Sizes the RectTransform to the shown sprite's pixel size.
        public void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            RectTransform rt = rectTransform;
            if (shown == null || rt == null) return;
            rt.sizeDelta = new Vector2(shown.rect.width, shown.rect.height);
        }
    }
}
