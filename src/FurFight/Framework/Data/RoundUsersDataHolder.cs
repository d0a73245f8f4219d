/*
 * Registers the users of a round as a service whose type key is this class, and hands the sequence
 * back unchanged.
 */
using System;
using System.Collections.Generic;
using FurFight.Framework.Services;

namespace FurFight.Framework.Data
{
    public sealed class RoundUsersDataHolder : IService
    {
        /// <summary>
        /// Stores the reference it is given, so a lazily built sequence runs again on each
        /// enumeration and shows any later changes to its source.
        /// </summary>
        private readonly IEnumerable<NameFlayFabIdPair> users;

        public RoundUsersDataHolder(IEnumerable<NameFlayFabIdPair> users)
        {
            this.users = users;
        }

        /// <summary>
        /// Implemented explicitly, so it can be read only through an IService reference.
        /// </summary>
        Type IService.ServiceType => typeof(RoundUsersDataHolder);

        public IEnumerable<NameFlayFabIdPair> RoundUsers => users;
    }
}
