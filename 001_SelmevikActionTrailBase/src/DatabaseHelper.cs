/*
 * Treats a connection string as PostgreSQL when it lacks "data source" in any letter case.
 */
using System;

namespace Selmevik.ActionTrail.Base
{
    public static class DatabaseHelper
    {
        public static bool IsPostgreSql(string connectionString)
        {
            // Example: "Host=db;Database=logs" returns true, while "Data Source=srv;Initial
            // Catalog=logs" returns false.
            if (connectionString.ToLowerInvariant().IndexOf("data source", StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                return true;
            }

            return false;
        }
    }
}
