// Stand-in for the Unity engine's sprite atlas (UnityEngine.U2D): every sprite asked for is a blank placeholder of that name.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        public int spriteCount => m_Sprites.Count;
        public bool isVariant => false;
        public string tag => name;

        public Sprite GetSprite(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!m_Sprites.TryGetValue(name, out Sprite s))
            {
                s = new Sprite { name = name };
                m_Sprites[name] = s;
            }
            return s;
        }

        public int GetSprites(Sprite[] sprites)
        {
            int i = 0;
            foreach (Sprite s in m_Sprites.Values)
            {
                if (i >= sprites.Length) break;
                sprites[i++] = s;
            }
            return i;
        }
    }
}
