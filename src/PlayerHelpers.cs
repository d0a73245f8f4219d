/*
 * Maps a team number to a display colour. GetTeamColor gives the main colour and
 * GetAlternativeTeamColor a second shade for each of the four TeamType values. Any other number
 * gives black.
 */
using UnityEngine;
using FurFight.Framework.Constans;

public static class PlayerHelpers
{
    public static Color GetTeamColor(int team)
    {
        switch (team)
        {
            case (int)TeamType.Blue:
                // Each component is a 0–255 channel value divided by 255, because Color takes
                // floats from 0 to 1. For example, 145 / 255 ≈ 0.569.
                return new Color((float)(49.0 / 255.0), (float)(145.0 / 255.0), 1.0f);
            case (int)TeamType.Red:
                return new Color(1.0f, (float)(65.0 / 255.0), (float)(59.0 / 255.0));
            case (int)TeamType.Orange:
                return new Color(1.0f, (float)(191.0 / 255.0), (float)(61.0 / 255.0));
            case (int)TeamType.Green:
                return new Color((float)(134 / 255.0), (float)(241.0 / 255.0), (float)(58.0 / 255.0));
            // Unknown teams, including values outside the enum, fall back to opaque black.
            default: return new Color (0,0,0);
        }
    }

    public static Color GetAlternativeTeamColor(int team)
    {
        switch (team)
        {
            case (int)TeamType.Blue:
                return new Color((float)(77.0 / 255.0), (float)(222.0 / 255.0), 1.0f);
            case (int)TeamType.Red:
                return new Color(1.0f, (float)(85.0 / 255.0), (float)(69.0 / 255.0));
            case (int)TeamType.Orange:
                return new Color(1.0f, (float)(222.0 / 255.0), (float)(60.0 / 255.0));
            case (int)TeamType.Green:
                return new Color((float)(145 / 255.0), 1.0f, (float)(67.0 / 255.0));
            default: return new Color (0,0,0);
        }
    }
}
