/*
 * Six store content kinds, numbered implicitly 0 to 5.
 */
namespace FurFight.Framework.Store.StoreContent
{
    public enum ContentType
    {
        Character,
        Weapon,
        Helmet,
        Skin,
        Powerup,
        PostProcess
    }
}
