using System;
using System.Data.SqlClient;
using System.Globalization;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
	/// <summary>
	/// Manages database users in the database that the connection string points to.
	/// </summary>
	public class Users
	{
		
		private SqlDataWrapper _sqlDataWrapper;

		public Users(string connectionString)
		{
			_sqlDataWrapper = new SqlDataWrapper(connectionString);
		}

		/// <summary>
		/// Creates a new database user mapped to the SQL Server login of the same name.
		/// </summary>
		/// <param name="userName">Name of the database user and of the login it is mapped to.</param>
		public void CreateUser(string userName)
		{
			CreateUser(userName, userName);
		}

		/// <summary>
		/// Creates a new database user from the given SQL Server login.
		/// </summary>
		/// <param name="userName">Name to create the database user under.</param>
		/// <param name="loginName">SQL Server login already created, that the user will be mapped to.</param>
		public void CreateUser(string userName, string loginName)
		{
			if(userName == null)
			{
				throw new System.ArgumentNullException("userName");
			}
			// The login name is not trimmed, unlike the user name.
			userName = userName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks

			if (!string.IsNullOrEmpty(loginName))
			{
				loginName = loginName.Replace("]", "]]");
			}

			string sql = string.Format(CultureInfo.InvariantCulture, "CREATE USER [{0}]", userName);
			// Without a login the statement is plain CREATE USER, and the server then maps it to a
			// login of the same name.
			if (!string.IsNullOrEmpty(loginName))
			{
				sql += string.Format(CultureInfo.InvariantCulture, " FOR LOGIN [{0}]", loginName);
			}

			_sqlDataWrapper.ExecuteNonQuery(sql);
		}

		public void DropUser(string userName)
		{
			if (userName == null)
			{
				throw new System.ArgumentNullException("userName");
			}
			userName = userName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks	

			string sql = string.Format(CultureInfo.InvariantCulture, "DROP USER [{0}]", userName);
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}

	}
}
