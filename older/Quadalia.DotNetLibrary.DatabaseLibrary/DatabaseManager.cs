namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    /// <summary>
    /// Class is used to perform operations on a complied database.
    /// </summary>
    public class DatabaseManager
    {
        /// <summary>
        /// The connection string is only stored here; a null value is not rejected until the first
        /// property that builds a helper is read.
        /// </summary>
        public DatabaseManager(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Performs operations on server level.
        /// </summary>
        public SqlServerInstance SqlServerInstance
        {
            get
            {
                // Each helper is created on first access and then reused for the life of this
                // manager; the check is not locked, so concurrent first reads may build two
                // instances.
                if (_sqlServerInstance == null)
                {
                    _sqlServerInstance = new SqlServerInstance(_connectionString);
                }
                return _sqlServerInstance;
            }
        }

        /// <summary>
        /// Performs operations on all logins.
        /// </summary>
        public Logins Logins
        {
            get
            {
                if (_logins == null)
                {
                    _logins = new Logins(_connectionString);
                }
                return _logins;
            }
        }

        /// <summary>
        /// Performs operations on all roles.
        /// </summary>
        public Roles Roles
        {
            get
            {
                if (_roles == null)
                {
                    _roles = new Roles(_connectionString);
                }
                return _roles;
            }
        }

        /// <summary>
        /// Performs operations on all users.
        /// </summary>
        public Users Users
        {
            get
            {
                if (_users == null)
                {
                    _users = new Users(_connectionString);
                }
                return _users;
            }
        }

        /// <summary>
        /// Performs execution of SQL batches.
        /// </summary>
        public SqlBatch SqlBatch
        {
            get
            {
                if (_sqlBatch == null)
                {
                    _sqlBatch = new SqlBatch(_connectionString);
                }
                return _sqlBatch;
            }
        }

        #region Private Members

        /// <summary>
        /// Passed unchanged to every helper, so all of them target the same server and database.
        /// </summary>
        private string _connectionString;
        private SqlServerInstance _sqlServerInstance;
        private Logins _logins;
        private Roles _roles;
        private Users _users;

        private SqlBatch _sqlBatch;

        #endregion
    }
}
