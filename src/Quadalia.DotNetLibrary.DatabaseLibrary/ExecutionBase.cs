/*
 * Runs SQL Server commands against a stored connection string for derived classes. Each call takes
 * a fresh connection from NewConnection. Non-query helpers close that connection afterwards unless
 * a caller's transaction still needs it. ExecuteReader hands the connection's lifetime to the
 * returned reader, and ReturnListOfNames builds on it. Non-query failures are rethrown wrapped
 * with the command type and text.
 */
using System.Data.SqlClient;
using System.Data;
using System;
using System.Collections.Generic;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    public abstract class ExecutionBase
    {
        
        private string _connectionString = string.Empty;
        internal ExecutionBase(string connectionString)
        {
            // Only null is rejected; an empty string is stored and fails later when a connection
            // opens.
            if (connectionString == null)
            {
                throw new ArgumentNullException("connectionString");
            }
            this._connectionString = connectionString;
        }

        public SqlConnection NewConnection
        {
            // Every read builds a new, unopened connection, so whoever takes it must close it.
            get { return new SqlConnection(this._connectionString); }
        }

        internal void ExecuteSqlCommand(string cmdText)
        {
            // A null transaction makes the static overload close the connection once the command
            // finishes.
            ExecuteSqlCommand(this.NewConnection, null, cmdText);
        }
        
        internal void ExecuteSqlCommand(SqlCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            SqlConnection connection =  this.NewConnection;
            try
            {
                connection.Open();
                // Any connection already set on the command is replaced by this fresh one.
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception("Exception in ExecuteSqlCommand.\r\n" + "\rSqlCommand.CommandType: " + command.CommandType.ToString() + "\r\n" + "\rSqlCommand.CommandText: " + command.CommandText, ex); 
            }
            finally
            {
                connection.Close();
            }
        }
        
        internal static void ExecuteSqlCommand(SqlConnection connection, SqlTransaction transaction, string commandText)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            SqlCommand command = new SqlCommand(commandText, connection);
            if (transaction != null)
            {
                command.Transaction = transaction;
            }

            try
            {
                // A connection handed in with a transaction may already be open, and opening it
                // twice would throw.
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception("Exception in ExecuteSqlCommand.\r\n" + "\rSqlCommand.CommandType: " + command.CommandType.ToString() + "\r\n" + "\rSqlCommand.CommandText: " + command.CommandText, ex);
            }
            finally
            {
                // With a transaction the connection stays open for the caller's commit or
                // rollback.
                if (transaction == null)
                {
                    connection.Close();
                }
            }
        }

        internal SqlDataReader ExecuteReader(string cmdText)
        {
            SqlConnection connection = this.NewConnection;
            SqlCommand command = new SqlCommand(cmdText, connection);
            connection.Open();
            try
            {
                // CloseConnection makes closing or disposing the reader also close the connection.
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // No reader exists to close the connection when the command fails.
                connection.Close();
                throw;
            }
        }

        internal string[] ReturnListOfNames(string cmdText)
        {
            List<string> names = new List<string>();

            using (SqlDataReader reader = this.ExecuteReader(cmdText))
            {
                while (reader.Read())
                {
                    // Only the first column is read; a database null becomes an empty string.
                    names.Add(reader[0].ToString());
                }

                reader.Close();
            }

            return names.ToArray();
        }
    }
}
