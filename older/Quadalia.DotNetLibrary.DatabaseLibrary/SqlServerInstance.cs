using System;
using System.Globalization;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    /// <summary>
    /// Class used to preform operations at server level.
    /// </summary>
    public class SqlServerInstance : ExecutionBase
    {
        /// <summary>
        /// A connection is created using a connection string.
        /// </summary>
        /// <param name="connectionString"> The string used to create a connection.</param>
        public SqlServerInstance(string connectionString)
            :
            base(connectionString)
        {
        }

        /// <summary>
        /// Create database.
        /// </summary>
        /// <param name="databaseName">The datbase name.</param>
        public void CreateDatabase(string databaseName)
        {
            if (databaseName == null)
            {
                throw new ArgumentNullException("databaseName");
            }
            // Example: "  my]db " becomes [my]]db].
            databaseName = databaseName.Trim().Replace("]", "]]");
            string cmdText = String.Format(CultureInfo.InvariantCulture, "CREATE DATABASE [{0}]", databaseName);
            ExecuteSqlCommand(cmdText);
        }

        /// <summary>
        /// Delete a database.
        /// </summary>
        /// <param name="databaseName">The database name.</param>
        public void DropDatabase(string databaseName)
        {
            if (databaseName == null)
            {
                throw new ArgumentNullException("databaseName");
            }
            databaseName = databaseName.Trim().Replace("]", "]]");
            string cmdText = String.Format(CultureInfo.InvariantCulture, "DROP DATABASE [{0}]", databaseName);
            ExecuteSqlCommand(cmdText);
        }

        /// <summary>
        /// Retrieves a list of databases.
        /// </summary>
        /// <returns> The string array.</returns>
        public string[] GetDatabases()
        {
            // Uses the sys.sysdatabases compatibility view, read over the configured connection.
            string cmdText = "SELECT [Name] FROM [sys].[sysdatabases]";
            // Returns one name per row, in whatever order the server returns them.
            return ReturnListOfNames(cmdText);
        }
    }
}
