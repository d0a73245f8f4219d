/*
 * Four language codes, numbered implicitly 0 to 3 in the order listed.
 */
namespace FurFight.Framework.Localization.Data
{
    public enum LanguageCode
    {
        uk,
        en,
        ru,
        si
    }
}
