using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
	/// <summary>
	/// Runs SQL scripts from files, string arrays or embedded resources against the connection
	/// string given.
	/// </summary>
	public class SqlBatch
	{

		private SqlDataWrapper _sqlDataWrapper;

		public SqlBatch(string connectionString)
		{
			_sqlDataWrapper = new SqlDataWrapper(connectionString);
		}

		/// <summary>
		/// Executes the matching SQL batch file for each file name in the array. 
		/// </summary>
		/// <param name="fileNames">Full path to the file(s) to execute.</param>
		public void ExecuteSqlBatchFiles(string[] fileNames)
		{
			foreach (string fileName in fileNames)
			{
				ExecuteSqlBatchFile(fileName);
			}
		}

		public void ExecuteSqlBatchFile(string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException(fileName);
			}

			using( StreamReader reader = new StreamReader(fileName))
			{
				// The file runs as one script in its own transaction, split on its GO lines.
				ExecuteSqlBatchesInTransaction(new[] { reader.ReadToEnd() });
			}
		}


		/// <summary>
		/// All scripts share one connection and one transaction, each split on its GO lines; a
		/// failure in any of them rolls back every earlier one.
		/// </summary>
		public void ExecuteSqlBatchesInTransaction( string[] sqlCommands )
		{
			var connection = _sqlDataWrapper.CreateConnection();
			
			SqlTransaction transaction = null;

			try
			{
				// The transaction stays null if Open or BeginTransaction throws, so the catch only
				// rolls back a transaction that was started.
				connection.Open();
				transaction = connection.BeginTransaction();
				
				foreach (var command in sqlCommands)
				{
					ExecuteSqlBatch(transaction, command);
				}

				transaction.Commit();
			}
			catch (Exception ex)
			{
				if (transaction != null)
				{
					transaction.Rollback();
				}
				// The original error is kept as the inner exception.
				throw new Exception("Exception when executing SQL batches in transaction. Any previous SQL has been rolled back.", ex);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Executes a SQL statement(s) and supports the batch separator (GO).
		/// </summary>
		/// <param name="sqlCommand">One or more SQL statements, separated by GO.</param>
		public void ExecuteSqlBatch(SqlTransaction transaction, string sqlCommand)
		{	// SqlCommand doesn't support GO commands, so we have to split them up manually
			// Splitting on '\n' leaves any '\r' on each line, which Trim removes before the GO
			// comparison.
			var lines = sqlCommand.Split('\n');
			var sql = new StringBuilder();

			foreach (var line in lines)
			{
				// Only a line that holds GO alone, in any case, ends a batch; "GO 5" or GO
				// followed by a comment is passed to the server as text.
				if (String.Compare(line.Trim(), "GO", StringComparison.OrdinalIgnoreCase) == 0)
				{ // Execute the command we've built, unless nothing came before this GO
					if (sql.Length > 0)
					{
						_sqlDataWrapper.ExecuteTransactionalSqlCommand(transaction, sql.ToString());
					}

					// Reset the string builder
					sql = new StringBuilder();
				}
				else
				{ // Append the line to the SQL, trimming any whitespace
					sql.Append(line.Trim());
					sql.Append("\r\n");
				}
			}

			// Sometimes there are some statements left over from the last GO to the end of the file
			if (sql.Length > 0)
			{
				_sqlDataWrapper.ExecuteTransactionalSqlCommand(transaction, sql.ToString());
			}
		}


		/// <summary>
		/// The manifest resource lists one script resource name per line, in run order; lines
		/// starting with # and blank lines are skipped.
		/// </summary>
		public void ExecuteSqlBatchesInTransaction(Assembly assembly, string manifestResourceName)
		{
			var sqlCommands = new List<string>();
			using(StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(manifestResourceName)))
			{
				Trace.WriteLine("Loaded embedded resource manifest: " + manifestResourceName);
				string sqlResourceName = reader.ReadLine();
				while (sqlResourceName != null)
				{
					Trace.WriteLine("Loaded embedded resource: " + sqlResourceName);
					try
					{
						// A line with leading spaces before # is not treated as a comment, because
						// StartsWith is checked before trimming.
						if (!sqlResourceName.StartsWith("#") && sqlResourceName.Trim().Length > 0)
						{
							using (StreamReader scriptReader = new StreamReader(assembly.GetManifestResourceStream(sqlResourceName)))
							{
								sqlCommands.Add(scriptReader.ReadToEnd());
							}
						}
						sqlResourceName = reader.ReadLine();
					}
					catch (Exception e)
					{
						throw new Exception("Exception thrown while loading resource: " + sqlResourceName, e);
					}
				}
			}

			// Every script is loaded before any runs, so a missing resource stops the whole set
			// before the database is touched.
			ExecuteSqlBatchesInTransaction(sqlCommands.ToArray());
		}
	}
}
