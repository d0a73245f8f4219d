/*
 * Currency contract: a sprite, a string code and a current integer amount, with Increase and
 * Decrease as its mutators.
 */
using UnityEngine;

namespace FurFight.Framework.Economics
{
    public interface ICurrency
    {
        Sprite Image { get; }
        string CurrencyCode { get; }
        int Current { get; }

        void Increase(int increaseValue);
        void Decrease(int decreaseValue);
    }
}
