using UnityEngine;

namespace FurFight.GUI.Viewers
{
    public static class Extensions
    {
        public static Sprite ToSprite(Texture2D texture)
        {
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
