using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    /// <summary>
    /// Class is used to manage database logins.
    /// </summary>
    public class Logins : ExecutionBase
    {
        public Logins(string connectionString)
            :
            base(connectionString)
        {
        }

        /// <summary>
        /// Create database login.
        /// </summary>
        /// <param name="loginName">The login name.</param>
        /// <param name="password">The password.</param>
        public void CreateLogin(string loginName, string password)
        {
            CreateLogin(loginName, password, false, null);
        }

        /// <summary>
        /// Create database login.
        /// </summary>
        /// <param name="loginName">The login name.</param>
        /// <param name="password">The password.</param>
        /// <param name="mustChange">Whether the password must be changed at the next login.</param>
        public void CreateLogin(string loginName, string password, bool mustChange)
        {
            CreateLogin(loginName, password, mustChange, null);
        }

        /// <summary>
        /// Create database login.
        /// </summary>
        /// <param name="loginName">The login name.</param>
        /// <param name="password">The password.</param>
        /// <param name="mustChange">Whether the password must be changed at the next login.</param>
        /// <param name="defaultDatabase">The default database.</param>
        public void CreateLogin(string loginName, string password, bool mustChange, string defaultDatabase)
        {
            if (loginName == null)
            {
                throw new ArgumentNullException("loginName");
            }
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }
            // Doubling "]" keeps the name inside its bracket quoting; for example "a]b" becomes
            // [a]]b].
            loginName = loginName.Trim().Replace("]", "]]");
            // Doubling single quotes keeps the password inside its string literal; for example
            // "it's" becomes 'it''s'.
            password = password.Replace("'", "''");

            if (!String.IsNullOrEmpty(defaultDatabase))
            {
                defaultDatabase = defaultDatabase.Replace("]", "]]");
            }

            string cmdText = String.Format(CultureInfo.InvariantCulture, "CREATE LOGIN [{0}] WITH PASSWORD = '{1}'", loginName, password);
            // MUST_CHANGE has to follow the password directly, before any comma-separated options.
            if (mustChange)
            {
                cmdText += " MUST_CHANGE";
            }
            if (!String.IsNullOrEmpty(defaultDatabase))
            {
                cmdText += String.Format(CultureInfo.InvariantCulture, ", DEFAULT_DATABASE=[{0}]", defaultDatabase);
            }
            // MUST_CHANGE is accepted only when policy and expiration checks are on, so both are
            // switched on with it.
            if (mustChange)
            {
                cmdText += ", CHECK_EXPIRATION=ON, CHECK_POLICY=ON";
            }
            ExecuteSqlCommand(cmdText);
        }

        /// <summary>
        /// Delete database login.
        /// </summary>
        /// <param name="loginName">The login name.</param>
        public void DropLogin(string loginName)
        {
            if (loginName == null)
            {
                throw new ArgumentNullException("loginName");
            }
            loginName = loginName.Trim().Replace("]", "]]");
            string cmdText = String.Format(CultureInfo.InvariantCulture, "DROP LOGIN [{0}]", loginName);
            ExecuteSqlCommand(cmdText);
        }

        /// <summary>
        /// Add server role member.
        /// </summary>
        /// <param name="loginName">The login name.</param>
        /// <param name="fixedServerRole">The fixed server role.</param>
        public void AddServerRoleMember(string loginName, FixedServerRole fixedServerRole)
        {
            if (loginName == null)
            {
                throw new ArgumentNullException("loginName");
            }

            // The name is sent as a parameter, so it needs no bracket escaping, only trimming.
            loginName = loginName.Trim();

            SqlCommand command = new SqlCommand("sp_addsrvRoleMember");
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(new SqlParameter("@loginame", loginName));
            // Example: FixedServerRole.SecurityAdmin is sent as "SECURITYADMIN".
            command.Parameters.Add(new SqlParameter("@rolename", fixedServerRole.ToString().ToUpperInvariant()));
            ExecuteSqlCommand(command);
        }

    }
}
