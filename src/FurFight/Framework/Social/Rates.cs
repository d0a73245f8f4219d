/*
 * Three rating levels, numbered 0 for Bad up to 2 for Good.
 */
namespace FurFight.Framework.Social
{
    public enum Rates
    {
        Bad,
        Avarange,
        Good
    }
}
