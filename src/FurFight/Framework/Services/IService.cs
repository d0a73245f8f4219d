/*
 * Service contract that exposes a Type through ServiceType.
 */
using System;

namespace FurFight.Framework.Services
{
    public interface IService
    {
        Type ServiceType { get; }
    }
}
