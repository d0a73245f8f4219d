/*
 * Exposes the shared DataHolderContext, resolving it through Container on every read.
 */
using FurFight.Framework.Data;
using FurFight.Framework.Services;

namespace FurFight.Framework.Server.Helpers
{
    public sealed class DataHelper
    {
        public static DataHolderContext GlobalData => Container.Get<DataHolderContext>();
    }
}
