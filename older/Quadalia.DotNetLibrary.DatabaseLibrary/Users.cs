using System;
using System.Globalization;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    /// <summary>
    /// Class used to preform manage database users.
    /// </summary>
    public class Users : ExecutionBase
    {
        public Users(string connectionString)
            :
            base(connectionString)
        {
        }

        /// <summary>
        /// Create database user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        public void CreateUser(string userName)
        {
            CreateUser(userName, null);
        }

        /// <summary>
        /// Create database user.
        /// </summary>
        /// <param name="userName">The User name.</param>
        /// <param name="loginName">The login name.</param>
        public void CreateUser(string userName, string loginName)
        {
            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }

            // The user name is trimmed, but the login name below is not, so spaces around the
            // login name stay inside the brackets.
            userName = userName.Trim().Replace("]", "]]");

            // With no login name, CREATE USER goes without FOR LOGIN and SQL Server applies its
            // own default mapping.
            if (!String.IsNullOrEmpty(loginName))
            {
                loginName = loginName.Replace("]", "]]");
            }

            string cmdText = String.Format(CultureInfo.InvariantCulture, "CREATE USER [{0}]", userName);
            if (!String.IsNullOrEmpty(loginName))
            {
                cmdText += String.Format(CultureInfo.InvariantCulture, " FOR LOGIN [{0}]", loginName);
            }
            ExecuteSqlCommand(cmdText);
        }

        /// <summary>
        /// Delete database user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        public void DropUser(string userName)
        {
            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }

            userName = userName.Trim().Replace("]", "]]");
            string cmdText = String.Format(CultureInfo.InvariantCulture, "DROP USER [{0}]", userName);
            ExecuteSqlCommand(cmdText);
        }
    }
}
