using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
	/// <summary>
	/// An instance of SqlDataWrapper can be used to make calls to SQL Server commands.
	/// </summary>
	public class SqlDataWrapper
	{

		/// <summary>
		/// The constructor rejects null or empty, so this is never empty.
		/// </summary>
		private string _connectionString;

		public SqlDataWrapper(string connectionString)
		{
			if (string.IsNullOrEmpty(connectionString))
			{
				throw new ArgumentException("Object cannot be initialized with null or empty string for the connection string.", "connectionString");
			}

			_connectionString = connectionString;
		}

		public SqlConnection CreateConnection()
		{
			return new SqlConnection(_connectionString);
		}

		/// <summary>
		/// Creates a SqlCommand object using the parameters provided. This method is useful for
		/// extension methods.
		/// </summary>
		/// <param name="commandText">The SQL to use in the command.</param>
		/// <param name="commandType">The type of command.</param>
		/// <param name="parameters">An array of SqlParameter objects, or NULL to indicate no parameters.</param>
		public SqlCommand CreateCommand(string commandText, CommandType commandType, SqlParameter[] parameters)
		{ // Create the connection now, so it is still valid later
			// The command owns a new connection that it has not opened; the caller must open it
			// and close it.
			var connection = new SqlConnection(_connectionString);

			var cmd = new SqlCommand(commandText, connection);
			cmd.CommandType = commandType;
			if (parameters != null)
			{
				cmd.Parameters.AddRange(parameters);
				// Null parameter values become DBNull, because a null Value makes ADO.NET leave
				// the parameter out.
				ConvertParametersToDbNull(cmd);
			}

			return cmd;
		}

		public IDataReader ExecuteReader(string commandText, CommandType commandType)
		{
			return ExecuteReader(commandText, commandType, null);
		}

		public IDataReader ExecuteReader(string commandText, CommandType commandType,
			SqlParameter[] parameters)
		{
			var cmd = CreateCommand(commandText, commandType, parameters);

			cmd.Connection.Open();
			try
			{
				// CloseConnection ties the connection to the reader, so disposing the reader also
				// closes the connection.
				return cmd.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				// No reader exists to close the connection when the command fails.
				cmd.Connection.Close();
				throw;
			}
		}

		public XDocument ExecuteXmlReader(string commandText, CommandType commandType)
		{
			return ExecuteXmlReader(commandText, commandType, null);
		}

		/// <summary>
		/// Executes a SQL command, which returns an XML document. The SQL command must use the FOR XML option at the end.
		/// </summary>
		/// <param name="commandText">A SQL command with the FOR XML clause.</param>
		/// <param name="commandType">Declares the type of the command, such as text, or stored procedure.</param>
		/// <param name="parameters">An array of SqlParameter objects.</param>
		/// <returns>An XDocument with the result of the query.</returns>
		public XDocument ExecuteXmlReader(string commandText, CommandType commandType, SqlParameter[] parameters)
		{
			var cmd = CreateCommand(commandText, commandType, parameters);

			using (cmd.Connection)
			{
				cmd.Connection.Open();

				using (var reader = cmd.ExecuteXmlReader())
				{
					// Check for empty XML reader and return null
					if (reader.MoveToContent() == XmlNodeType.None)
					{
						return null;
					}
					else
					{
						return XDocument.Load(reader);
					}
				}
			}
		}


		/// <summary>
		/// Runs a SqlCommand that does not return rows, such as INSERT, UPDATE and DELETE.
		/// </summary>
		/// <param name="commandText">Sql query statement.</param>
		/// <param name="commandType">Type of command, such as Text, StoredProcedre, etc.</param>
		/// <param name="parameters">Array of parameters needed to execute the query</param>
		/// <returns>Number of rows affected.</returns>
		public int ExecuteNonQuery( string commandText, CommandType commandType, SqlParameter[] parameters )
		{
			var cmd = CreateCommand(commandText, commandType, parameters);

			try
			{
				cmd.Connection.Open();
				return cmd.ExecuteNonQuery();
			}
			finally
			{
				// The connection is closed even when the command throws.
				cmd.Connection.Close();
			}
		}

		public int ExecuteNonQuery(string commandText, CommandType commandType)
		{
			return ExecuteNonQuery(commandText, commandType, null);
		}

		public int ExecuteNonQuery(string commandText)
		{
			return ExecuteNonQuery(commandText, CommandType.Text, null);
		}


		public string[] ExecuteReaderToStringArray(string commandText, CommandType commandType, 
			SqlParameter[] parameters, string columnName)
		{
			var result = new List<string>();

			using (IDataReader reader = ExecuteReader(commandText, commandType, parameters))
			{
				while (reader.Read())
				{
					// A DBNull value becomes an empty string through ToString; a missing column
					// throws.
					result.Add(reader[columnName].ToString());
				}
			}

			return result.ToArray();
		}

		
		/// <summary>
		/// Runs a SqlCommand and returns the first column of the first row of the result.
		/// </summary>
		/// <param name="commandText">Sql query statement</param>
		/// <param name="commandType">Type of command, such as Text, StoredProcedre, etc.</param>
		/// <param name="parameters">Array of parameters needed to execute the query</param>
		/// <returns>The first column of the first row of the result.</returns>
		public object ExecuteScalar(string commandText, CommandType commandType, SqlParameter[] parameters)
		{
			var cmd = CreateCommand(commandText, commandType, parameters);
			// CreateCommand has already done this conversion; running it again changes nothing.
			ConvertParametersToDbNull(cmd);

			try
			{
				cmd.Connection.Open();
				return cmd.ExecuteScalar();
			}
			finally
			{
				// The connection is closed even when the command throws.
				cmd.Connection.Close();
			}
		}

		private void ConvertParametersToDbNull(SqlCommand cmd)
		{
			foreach (SqlParameter p in cmd.Parameters)
			{
				if (p.Value == null)
				{
					p.Value = System.DBNull.Value;
				}
			}
		}

		public void ExecuteTransactionalSqlCommand(SqlTransaction transaction, string commandText)
		{
			var cmd = new SqlCommand(commandText, transaction.Connection);
			if (transaction != null)
			{
				cmd.Transaction = transaction;
			}

			try
			{
				// The transaction's connection is normally open already; this only opens it when
				// it is not.
				if (transaction.Connection.State != ConnectionState.Open)
				{
					transaction.Connection.Open();
				}
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				// The command text goes into the message, so a failing batch can be found in the
				// log.
				throw new Exception("Exception in ExecuteSqlCommand.\r\n\r" +
					"SqlCommand.CommandType: " + cmd.CommandType.ToString() + "\r\n\r" +
					"SqlCommand.CommandText: " + cmd.CommandText, ex);
			}
			finally
			{
				if (transaction == null)
				{
					transaction.Connection.Close();
				}
			}
		}
	}
}
