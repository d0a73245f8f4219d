/*
 * Texture loader contract: StartLoading begins with a path, and results arrive through Loaded with
 * a Texture2D or through Error with a string. IsLoading, Path and ProgressPercents report the
 * loader's state.
 */
using System;
using UnityEngine;

namespace FurFight.Framework.Controllers
{
    public interface ITextureLoader
    {
        event Action<Texture2D> Loaded;
        event Action<string> Error;

        bool IsLoading { get; }
        string Path { get; }
        float ProgressPercents { get; }

        void StartLoading(string texturePath);
        void StopLoading();
    }
}
