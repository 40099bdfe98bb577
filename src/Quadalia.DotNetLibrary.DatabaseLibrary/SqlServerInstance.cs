using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
	/// <summary>
	/// Administer a SQL Server instance, such as to create and drop databases.
	/// </summary>
	public class SqlServerInstance
	{

		private SqlDataWrapper _sqlDataWrapper;

		public SqlServerInstance(string connectionString)
		{
			_sqlDataWrapper = new SqlDataWrapper(connectionString);
		}

		/// <summary>
		/// Creates a SQL Server database.
		/// </summary>
		/// <param name="databaseName">Name of the database to create.</param>
		public void CreateDatabase(string databaseName)
		{
			if(databaseName == null)
			{
				throw new System.ArgumentNullException("databaseName");
			}
			// Doubling ] keeps the name inside the brackets; "x]y" becomes [x]]y].
			databaseName = databaseName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks	

			// CREATE DATABASE uses the server defaults for files and collation.
			string sql = string.Format(CultureInfo.InvariantCulture, "CREATE DATABASE [{0}]", databaseName);
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}

		/// <summary>
		/// Deletes a SQL Server database.
		/// </summary>
		/// <param name="databaseName">Name of the database to delete.</param>
		public void DropDatabase(string databaseName)
		{
			if(databaseName == null)
			{
				throw new System.ArgumentNullException("databaseName");
			}
			databaseName = databaseName.Trim().Replace("]", "]]");		// escape the characters to avoid SQL injection hacks	

			string sql = string.Format(CultureInfo.InvariantCulture, "DROP DATABASE [{0}]", databaseName);
			_sqlDataWrapper.ExecuteNonQuery(sql);
		}

		/// <summary>
		/// Lists the databases from SQL Server.
		/// </summary>
		/// <returns>A string[] of all the database names.</returns>
		public string[] GetDatabases()
		{
			// This lists every database on the instance, system databases included.
			string sql = @"SELECT [Name] FROM [sys].[sysdatabases]";
			return _sqlDataWrapper.ExecuteReaderToStringArray(sql, CommandType.Text, null, "Name");
		}
	}
}
