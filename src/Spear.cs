/*
 * An Ability subclass with only an empty constructor and no setup.
 */
using MeltaRa.Effects.Trails;
using UnityEngine;

public class Spear : Ability
{
    public Spear()
    {
    }
}
