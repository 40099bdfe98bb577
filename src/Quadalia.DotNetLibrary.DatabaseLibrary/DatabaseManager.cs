/*
 * Hands out one helper each for the server instance, logins, roles, users and SQL batches, all
 * built from the same connection string. Each property creates its helper on first access and
 * returns that cached instance afterwards.
 */
using System.Data.SqlClient;
namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
	public class DatabaseManager
	{

		private SqlServerInstance _sqlServerInstance;
		private Logins _logins;
		private Roles _roles;
		private Users _users;
		private SqlBatch _sqlBatch;

		/// <summary>
		/// The connection string is not checked here. A null or empty value only fails, with
		/// ArgumentException from SqlDataWrapper, when a helper property is first read.
		/// </summary>
		public DatabaseManager( string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Set only by the constructor, so every cached helper shares this value.
		/// </summary>
		public string ConnectionString
		{
			get;
			private set;
		}

		public SqlServerInstance SqlServerInstance
		{
			get
			{
				if (_sqlServerInstance == null)
				{
					_sqlServerInstance = new SqlServerInstance(ConnectionString);
				}
				return _sqlServerInstance;
			}
		}

		public Logins Logins
		{
			get
			{
				if (_logins == null)
				{
					_logins = new Logins(ConnectionString);
				}
				return _logins;
			}
		}

		public Roles Roles
		{
			get
			{
				if (_roles == null)
				{
					_roles = new Roles( ConnectionString);
				}
				return _roles;
			}
		}

		public Users Users
		{
			get
			{
				if (_users == null)
				{
					_users = new Users(ConnectionString);
				}
				return _users;
			}
		}

		public SqlBatch SqlBatch
		{
			get
			{
				if (_sqlBatch == null)
				{
					_sqlBatch = new SqlBatch(ConnectionString);
				}
				return _sqlBatch;
			}
		}


	}
}
