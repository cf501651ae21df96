// Unity stand-in: asset types. The art is not here: assets are blank placeholders named after what was asked.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite() { }

        // A blank sprite has the default UI size (a new RectTransform's 100 x 100).
        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { rect = rect, name = texture.name };
    }

    // A texture keeps its size; LoadImage reads it from PNG or JPEG bytes (the pixels are not decoded).
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }

        public bool LoadImage(byte[] data)
        {
            if (data == null) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                return Resize(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 8 < data.Length;)
            {
                if (data[i] != 0xFF) return false;
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    return Resize(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                i += 2 + BigEndian(data, i + 2, 2);
            }
            return false;
        }

        bool Resize(int w, int h) { width = w; height = h; return true; }

        static int BigEndian(byte[] data, int at, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++) value = value << 8 | data[at + i];
            return value;
        }
    }

    public class TextAsset : Object { internal TextAsset() { } }
    public class Font : Object { internal Font() { } }
    public class AudioClip : Object { internal AudioClip() { } }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();
        internal Material() { }
        internal Material(string name) { this.name = name; }

        public void SetTextureScale(string name, Vector2 scale) => textureScales[name] = scale;
    }
}
