/*
 * Timer contract exposing time left and time spent, plus an Elapsed event carrying a float.
 */
using System;

namespace FurFight.OtherScripts.Timer
{
    public interface IDisplayTimer
    {
        event Action<float> Elapsed;

        float TimeLeft { get; }
        float TimeSpent { get; }
    }
}
