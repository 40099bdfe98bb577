using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    /// <summary>
    /// Represents the base operations that can be performed against a SQL Server database.
    /// </summary>
    public abstract class ExecutionBase
    {
        /// <summary>
        /// A connection is created using a connection string.
        /// </summary>
        ///<param name="connectionString"> The connection.</param>
        internal ExecutionBase(string connectionString)
        {
            // Null is rejected here, but an empty or malformed string is only caught by
            // SqlConnection when a command runs.
            if (connectionString == null)
            {
                throw new ArgumentNullException("connectionString");
            }
            _connectionString = connectionString;
        }

        /// <summary>
        /// Every read returns a new, unopened connection; the caller owns it and must close it.
        /// </summary>
        public SqlConnection NewConnection
        {
            get
            {
                return new SqlConnection(_connectionString);
            }
        }

        /// <summary>
        /// Executes a SQL command.
        /// </summary>
        /// <param name="cmdText">The SQL text.</param>
        internal void ExecuteSqlCommand(string cmdText)
        {
            // With no transaction, the called overload closes this connection after the command
            // runs.
            ExecuteSqlCommand(NewConnection, null, cmdText);
        }

        /// <summary>
        /// Performs SQL command.
        /// </summary>
        /// <param name="command"> The SQL command.</param>
        internal void ExecuteSqlCommand(SqlCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            SqlConnection connection = NewConnection;
            try
            {
                connection.Open();
                // The command is bound to a fresh connection here, so any connection already set
                // on it is replaced.
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
            finally
            {
                // Closed even if the command throws, so a failed call does not leave the
                // connection open.
                connection.Close();
            }
        }

        /// <summary>
        /// Performs SQL commands.
        /// </summary>
        /// <param name="connection"> The SQL connection.</param>
        /// <param name="transaction">The SQL transaction.</param>
        /// <param name="cmdText"> The SQL text.</param>
        internal static void ExecuteSqlCommand(SqlConnection connection, SqlTransaction transaction, string cmdText)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            SqlCommand command = new SqlCommand(cmdText, connection);
            if (transaction != null)
            {
                command.Transaction = transaction;
            }
            try
            {
                // Opens only a closed connection, so a connection already opened by a caller, such
                // as one holding a transaction, is reused.
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                command.ExecuteNonQuery();
            }
            finally
            {
                // With a transaction the connection must stay open until the caller commits or
                // rolls back; without one it is closed after each command.
                if (transaction == null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Performs command to read database.
        /// </summary>
        /// <param name="cmdText"> The SQL command.</param>
        /// <returns>The &quot;SqlDataReader&quot;.</returns>
        internal SqlDataReader ExecuteReader(string cmdText)
        {
            SqlConnection connection = NewConnection;
            SqlCommand command = new SqlCommand(cmdText, connection);
            connection.Open();
            try
            {
                // CloseConnection ties the connection's lifetime to the reader, so disposing the
                // reader also closes the connection.
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // No reader exists to close the connection when the command fails.
                command.Dispose();
                connection.Close();
                throw;
            }
        }

        /// <summary>
        /// Executes querry and returns list.
        /// </summary>
        /// <param name="cmdText"> The command text.</param>
        /// <returns>The string array.</returns>
        internal string[] ReturnListOfNames(string cmdText)
        {
            List<string> listOfNames = new List<string>();

            using (SqlDataReader reader = ExecuteReader(cmdText))
            {
                while (reader.Read())
                {
                    // Only the first column is read, and ToString turns DBNull into an empty
                    // string.
                    listOfNames.Add(reader[0].ToString());
                }
                reader.Close();
            }
            return listOfNames.ToArray();
        }

        #region Private Members

        private string _connectionString;

        #endregion
    }
}
