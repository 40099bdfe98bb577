/*
 * Manages database roles on the connection string's server. CREATE ROLE and DROP ROLE are built as
 * text with bracket-quoted names, while membership goes through the sp_addRoleMember stored
 * procedure with parameters. Each call runs through the base class on a new connection that is
 * closed once the statement finishes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    /// <summary>
    /// Class used to manage database roles.
    /// </summary>
    public class Roles : ExecutionBase
    {
        public Roles(string connectionString)
            :
            base(connectionString)
        {
        }

        /// <summary>
        /// Create database role.
        /// </summary>
        /// <param name="roleName">The role name.</param>
        public void CreateRole(string roleName)
        {
            // A null owner means the statement gets no AUTHORIZATION clause.
            CreateRole(roleName, null);
        }

        /// <summary>
        /// Create database role.
        /// </summary>
        /// <param name="roleName">The role name.</param>
        /// <param name="ownerName">The owners name.</param>
        public void CreateRole(string roleName, string ownerName)
        {
            if (roleName == null)
            {
                throw new ArgumentNullException("roleName");
            }
            // Trimming comes first, then each ']' is doubled so the name stays inside its bracket
            // quotes; for example " a]b " becomes [a]]b].
            roleName = roleName.Trim().Replace("]", "]]");
            // A null or empty owner is left as is and adds no AUTHORIZATION clause.
            if (!String.IsNullOrEmpty(ownerName))
            {
                ownerName = ownerName.Trim().Replace("]", "]]");
            }

            string cmdText = String.Format(CultureInfo.InvariantCulture, "CREATE ROLE [{0}]", roleName);
            if (!String.IsNullOrEmpty(ownerName))
            {
                cmdText += String.Format(CultureInfo.InvariantCulture, " AUTHORIZATION [{0}]", ownerName);
            }
            ExecuteSqlCommand(cmdText);
        }

        /// <summary>
        /// Delete database role.
        /// </summary>
        /// <param name="roleName">The role name.</param>
        public void DropRole(string roleName)
        {
            if (roleName == null)
            {
                throw new ArgumentNullException("roleName");
            }
            roleName = roleName.Trim().Replace("]", "]]");
            string cmdText = String.Format(CultureInfo.InvariantCulture, "DROP ROLE [{0}]", roleName.Trim());
            ExecuteSqlCommand(cmdText);
        }

        /// <summary>
        /// Add database role member.
        /// </summary>
        /// <param name="roleName">The role name.</param>
        /// <param name="memberName">The member name.</param>
        public void AddRoleMember(string roleName, string memberName)
        {
            if (roleName == null)
            {
                throw new ArgumentNullException("roleName");
            }
            if (memberName == null)
            {
                throw new ArgumentNullException("memberName");
            }
            // Names are only trimmed, not escaped, because they travel as parameter values rather
            // than inside the SQL text.
            roleName = roleName.Trim();
            memberName = memberName.Trim();

            // The command has no connection yet; ExecuteSqlCommand(SqlCommand) attaches a new one,
            // opens it and closes it afterwards.
            SqlCommand command = new SqlCommand("sp_addRoleMember");
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(new SqlParameter("@rolename", roleName));
            command.Parameters.Add(new SqlParameter("@membername", memberName));
            ExecuteSqlCommand(command);
        }
    }
}
