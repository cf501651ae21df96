// Unity stand-in: SpriteAtlas; GetSprite gives a kept blank sprite named after the asked sprite.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        internal SpriteAtlas() { }

        public Sprite GetSprite(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite sprite) || sprite == null)
                sprites[name] = sprite = (Sprite)Placeholders.Asset(typeof(Sprite), name);
            return sprite;
        }
    }
}
