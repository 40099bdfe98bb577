using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
	/// <summary>
	/// Each instance holds its own SqlDataWrapper, so every call opens a fresh connection from the
	/// connection string.
	/// </summary>
	public class Roles
	{
		private SqlDataWrapper _sqlDataWrapper;

		public Roles(string connectionString)
		{
			_sqlDataWrapper = new SqlDataWrapper(connectionString);
		}

		/// <summary>
		/// Creates a new SQL Server role, where roleName is the name of the role.
		/// </summary>
		/// <param name="roleName">The name of the role to create.</param>
		public void CreateRole( string roleName )
		{
			CreateRole(roleName, null);
		}

		/// <summary>
		/// Creates a new SQL Server role, where roleName is the name of the role.
		/// </summary>
		/// <param name="roleName">The name of the role to create.</param>
		/// <param name="ownerName">The database user or role that owns the new role.</param>
		public void CreateRole(string roleName, string ownerName)
		{
			if(roleName == null)
			{
				throw new System.ArgumentNullException("roleName");
			}
			// A closing bracket is doubled so the name stays inside the [ ] delimiters; for
			// example "a]b" becomes "a]]b" and the SQL reads [a]]b].
			roleName = roleName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks

			if (!string.IsNullOrEmpty(ownerName))
			{
				ownerName = ownerName.Trim().Replace("]", "]]");
			}

			string sql = string.Format(CultureInfo.InvariantCulture, "CREATE ROLE [{0}]", roleName);
			// An empty or null owner leaves out the AUTHORIZATION clause, so the server picks the
			// owner.
			if (!string.IsNullOrEmpty(ownerName))
			{
				sql += string.Format(CultureInfo.InvariantCulture, " AUTHORIZATION [{0}]", ownerName);
			}

			_sqlDataWrapper.ExecuteNonQuery(sql);
		}

		/// <summary>
		/// Removes a database role
		/// </summary>
		/// <param name="roleName">The name of the role to delete.</param>
		public void DropRole( string roleName )
		{
			if(roleName == null)
			{
				throw new System.ArgumentNullException("roleName");
			}
			roleName = roleName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks	

			string sql = string.Format(CultureInfo.InvariantCulture, "DROP ROLE [{0}]", roleName.Trim());
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}

		/// <summary>
		/// Returns a list of all the custom roles. System roles are not returned.
		/// </summary>
		public string[] ListRoles()
		{
			// Only database roles of type 'R' that are not fixed roles are listed, so db_owner and
			// similar never appear.
			string sql = @"SELECT [name] FROM sys.database_principals WHERE [type]='R' AND [is_fixed_role]=0";
			return _sqlDataWrapper.ExecuteReaderToStringArray(sql, CommandType.Text, null, "name");
		}

		/// <summary>
		/// Adds the user to the role as a role member.
		/// </summary>
		/// <param name="roleName">SQL Server role name.</param>
		/// <param name="memberName">Name of the database user to add to the role.</param>
		public void AddRoleMember( string roleName, string memberName)
		{
			if(roleName == null)
			{
				throw new System.ArgumentNullException("roleName");
			}
			if(memberName == null)
			{
				throw new System.ArgumentNullException("memberName");
			}
			// Names go as stored procedure parameters, so no bracket escaping is needed here, only
			// trimming.
			roleName = roleName.Trim();
			memberName = memberName.Trim();

			var parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@rolename", roleName));
			parameters.Add(new SqlParameter("@membername", memberName));

			_sqlDataWrapper.ExecuteNonQuery("sp_addRoleMember", CommandType.StoredProcedure, parameters.ToArray());
		}

		 /// <summary>
		/// Removes the user from the role.
		/// </summary>
		/// <param name="roleName">SQL Server role name.</param>
		/// <param name="memberName">Name of the database user to remove from the role.</param>
		public void DropRoleMember(string roleName, string memberName)
		{
			if(roleName == null)
			{
				throw new System.ArgumentNullException("roleName");
			}
			if(memberName == null)
			{
				throw new System.ArgumentNullException("memberName");
			}
			roleName = roleName.Trim();
			memberName = memberName.Trim();

			var parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@rolename", roleName));
			parameters.Add(new SqlParameter("@membername", memberName));

			_sqlDataWrapper.ExecuteNonQuery("sp_dropRoleMember", CommandType.StoredProcedure, parameters.ToArray());
		}
	}
}
