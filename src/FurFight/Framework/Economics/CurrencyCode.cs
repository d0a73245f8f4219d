/*
 * Four currency codes, numbered implicitly 0 to 3 in the order listed.
 */
namespace FurFight.Framework.Economics
{
    public enum CurrencyCode
    {
        CO,
        DI,
        PU,
        CH
    }
}
