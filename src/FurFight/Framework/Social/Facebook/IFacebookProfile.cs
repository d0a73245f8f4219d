/*
 * Extends Unity's IUserProfile with a score, an IsUser flag and an IconChanged event carrying a
 * Texture2D.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace FurFight.Framework.Social.Facebook
{
    public interface IFacebookProfile : IUserProfile
    {
        event Action<Texture2D> IconChanged;

        int Score { get; }
        bool IsUser { get; }
    }
}
