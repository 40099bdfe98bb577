using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Collections.Generic;
using System.Data;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
	/// <summary>
	/// Manages server logins; passwords go into the SQL as string literals, not as parameters.
	/// </summary>
	public class Logins
	{

		private SqlDataWrapper _sqlDataWrapper;

		public Logins(string connectionString)
		{
			_sqlDataWrapper = new SqlDataWrapper(connectionString);
		}

		/// <summary>
		/// Creates a SQL Server login which can then be used by a SQL Server user.
		/// </summary>
		/// <param name="loginName">Name of the SQL Server login to create.</param>
		/// <param name="password">Unecrypted password of the login.</param>
		public void CreateLogin(string loginName, string password)
		{
			CreateLogin(loginName, password, false, null);
		}

		/// <summary>
		/// Creates a SQL Server login which can then be used by a SQL Server user.
		/// </summary>
		/// <param name="loginName">Name of the SQL Server login to create.</param>
		/// <param name="password">Unecrypted password of the login.</param>
		/// <param name="mustChange">Whether the password must be changed at the first login.</param>
		public void CreateLogin(string loginName, string password, bool mustChange)
		{
			CreateLogin(loginName, password, mustChange, null);
		}

		/// <summary>
		/// Creates a SQL Server login which can then be used by a SQL Server user.
		/// </summary>
		/// <param name="loginName">Name of the SQL Server login to create.</param>
		/// <param name="password">Unecrypted password of the login.</param>
		/// <param name="mustChange">Whether the password must be changed at the first login.</param>
		/// <param name="defaultDatabase">Name of the default database to use for the login.</param>
		public void CreateLogin(string loginName, string password, bool mustChange, string defaultDatabase)
		{
			if(loginName == null) 
			{
				throw new System.ArgumentNullException("loginName");
			}
			if(password == null) 
			{
				throw new System.ArgumentNullException("password");
			}
			loginName = loginName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks
			// Doubling single quotes keeps the password inside its literal; "it's" becomes
			// 'it''s'.
			password = password.Replace("'", "''");

			if (!string.IsNullOrEmpty(defaultDatabase))
			{
				defaultDatabase = defaultDatabase.Replace("]", "]]");
			}

			// Example: CREATE LOGIN [bob] WITH PASSWORD = 'p''w' MUST_CHANGE,
			// DEFAULT_DATABASE=[db], CHECK_EXPIRATION=ON, CHECK_POLICY=ON.
			string sql = string.Format(CultureInfo.InvariantCulture, "CREATE LOGIN [{0}] WITH PASSWORD = '{1}'", loginName, password);
			if (mustChange)
			{
				// MUST_CHANGE has to follow the password directly, with no comma, before any other
				// options.
				sql += " MUST_CHANGE";
			}
			if (!string.IsNullOrEmpty(defaultDatabase))
			{
				sql += string.Format(CultureInfo.InvariantCulture, ", DEFAULT_DATABASE=[{0}]", defaultDatabase);
			}
			// MUST_CHANGE requires CHECK_EXPIRATION and CHECK_POLICY set to ON, so both are added
			// only together with it.
			if (mustChange)
			{
				sql += ", CHECK_EXPIRATION=ON, CHECK_POLICY=ON";
			}

			_sqlDataWrapper.ExecuteNonQuery(sql);
		}


		/// <summary>
		/// Drops a SQL Server login.
		/// </summary>
		/// <param name="loginName">Name of the login to drop.</param>
		public void DropLogin(string loginName)
		{
			if(loginName == null)
			{
				throw new System.ArgumentNullException("loginName");
			}
			loginName = loginName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks	

			string sql = string.Format(CultureInfo.InvariantCulture, "DROP LOGIN [{0}]", loginName);
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}


		/// <summary>
		/// Sets a password, but does not require the current password.
		/// </summary>
		/// <param name="loginName">Name of the login.</param>
		/// <param name="newPassword">Unecrypted new password of the login.</param>
		public void ResetPassword(string loginName, string newPassword)
		{
			if(loginName == null)
			{
				throw new System.ArgumentNullException("loginName");
			}
			if(newPassword == null)
			{
				throw new System.ArgumentNullException("newPassword");
			}
			loginName = loginName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks
			newPassword = newPassword.Replace("'", "''");

			// Without OLD_PASSWORD this needs the ALTER ANY LOGIN permission, not knowledge of the
			// current password.
			string sql = string.Format(CultureInfo.InvariantCulture, "ALTER LOGIN [{0}] WITH PASSWORD='{1}'", loginName, newPassword);
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}


		/// <summary>
		/// Changes a password, which requires the current password.
		/// </summary>
		/// <param name="loginName">Name of the login.</param>
		/// <param name="currentPassword">Unecrypted current password of the login.</param>
		/// <param name="newPassword">Unecrypted new password of the login.</param>
		public void ChangePassword(string loginName, string currentPassword, string newPassword)
		{
			if(loginName == null)
			{
				throw new System.ArgumentNullException("loginName");
			}
			if(currentPassword == null)
			{
				throw new System.ArgumentNullException("currentPassword");
			}
			if(newPassword == null)
			{
				throw new System.ArgumentNullException("newPassword");
			}
			loginName = loginName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks
			currentPassword = currentPassword.Replace("'", "''");
			newPassword = newPassword.Replace("'", "''");

			// Format slot 1 is the new password and slot 2 the current one, so the argument order
			// differs from the parameter order.
			string sql = string.Format(CultureInfo.InvariantCulture, "ALTER LOGIN " +
				"[{0}] WITH PASSWORD='{1}' OLD_PASSWORD='{2}'", loginName, newPassword, currentPassword);
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}


		/// <summary>
		/// Activates a disabled SQL Server login.
		/// </summary>
		/// <param name="loginName">Name of the login to enable.</param>
		public void Enable(string loginName)
		{
			if(loginName == null)
			{
				throw new System.ArgumentNullException("loginName");
			}
			loginName = loginName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks	

			string sql = string.Format(CultureInfo.InvariantCulture, "ALTER LOGIN [{0}] ENABLE", loginName);
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}

		/// <summary>
		/// Deactivates a SQL Server login, so that it can not be used to log into SQL Server.
		/// </summary>
		/// <param name="loginName">Name of the login to disable.</param>
		public void Disable(string loginName)
		{
			if(loginName == null)
			{
				throw new System.ArgumentNullException("loginName");
			}
			loginName = loginName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks	

			string sql = string.Format(CultureInfo.InvariantCulture, "ALTER LOGIN [{0}] DISABLE", loginName);
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}


		/// <summary>
		/// Add the login to the given role.
		/// </summary>
		/// <param name="loginName">Name of the login.</param>
		/// <param name="fixedServerRole">Fixed server role to add the login to.</param>
		public void AddServerRoleMember( string loginName, FixedServerRole fixedServerRole)
		{
			if(loginName == null)
			{
				throw new System.ArgumentNullException("loginName");
			}
			loginName = loginName.Trim();

			var parameters = new List<SqlParameter>();
			// "@loginame" with one n is the parameter name that sp_addsrvrolemember expects.
			parameters.Add(new SqlParameter("@loginame", loginName));
			// Example: DBCreator becomes "DBCREATOR"; the server matches role names without case.
			parameters.Add(new SqlParameter("@rolename", fixedServerRole.ToString().ToUpperInvariant()));

			_sqlDataWrapper.ExecuteNonQuery("sp_addsrvRoleMember", CommandType.StoredProcedure, parameters.ToArray());
		}
	}
}
