/*
 * Gives lazy, process-wide access to the runtime database, loading the tables database asset from
 * Resources on first use.
 */
using UnityEngine;
using ValviLix.UnityDatabase.Tables;

namespace ValviLix.UnityDatabase
{
    public static class UDB
    {
        private static IRuntimeUnityDatabase runtimeUnityDatabase = null;

        public static IRuntimeUnityDatabase RuntimeInstance
        {
            get
            {
                if (runtimeUnityDatabase == null)
                {
                    TablesDatabase tp = LoadTablesDatabase();
                    runtimeUnityDatabase = new RuntimeUnityDatabase(tp);
                }

                return runtimeUnityDatabase;
            }
        }

        private static TablesDatabase LoadTablesDatabase()
        {
            // This gives null if the asset is missing or has another type; the runtime database
            // then logs an error, and the instance is still cached, so the load is not tried
            // again.
            return Resources.Load("TablesDatabase") as TablesDatabase;
        }
    }
}
