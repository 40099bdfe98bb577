using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace Quadalia.DotNetLibrary.DatabaseLibrary
{
    /// <summary>
    /// Class used to execute batches.
    /// </summary>
    public class SqlBatch : ExecutionBase
    {
        public SqlBatch(string connectionString)
            :
            base(connectionString)
        {
        }

        /// <summary>
        /// Process a list of sql batch files.
        /// </summary>
        /// <param name="fileNames">The sql batch file name.</param>
        public void ExecuteSqlBatchFiles(string[] fileNames)
        {
            // Each file runs on its own connection with no shared transaction, so files that ran
            // before a failure stay applied; a null array throws NullReferenceException.
            foreach (string fileName in fileNames)
            {
                ExecuteSqlBatchFile(fileName);
            }
        }

        /// <summary>
        /// Execute sql batch file.
        /// </summary>
        /// <param name="fileName">The sql batch file name.</param>
        public void ExecuteSqlBatchFile(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            // Checked up front so a missing path gives FileNotFoundException before any SQL runs.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(fileName);
            }
            using (StreamReader sr = new StreamReader(fileName))
            {
                ExecuteSqlBatch(sr.ReadToEnd());
            }
        }

        /// <summary>
        /// Process a list of SQL batches.
        /// </summary>
        /// <param name="sqlCommands">The sql batch command.</param>
        public void ExecuteSqlBatchesInTransaction(string[] sqlCommands)
        {
            SqlConnection connection = NewConnection;
            SqlTransaction transaction = null;
            try
            {
                connection.Open();
                // Every batch of every script uses this one connection and transaction, so they
                // commit together or not at all.
                transaction = connection.BeginTransaction();

                foreach (string sqlCommand in sqlCommands)
                {
                    ExecuteSqlBatch(connection,
                                    transaction,
                                    sqlCommand);
                }

                transaction.Commit();
            }
            catch
            {
                // Null means the failure came from opening the connection or beginning the
                // transaction, so there is nothing to roll back.
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Process a SQL batch.
        /// </summary>
        /// <param name="sqlCommand">The sql batch command.</param>
        public void ExecuteSqlBatch(string sqlCommand)
        {
            ExecuteSqlBatch(NewConnection, null, sqlCommand);
        }
        
        /// <summary>
        /// Method is used by all class members to process a sql batch.
        /// </summary>
        /// <param name="connection">The sql connection.</param>
        /// <param name="transaction">The sql transaction.</param>
        /// <param name="sqlCommand">The sql batch command.</param>
        public static void ExecuteSqlBatch(SqlConnection connection, SqlTransaction transaction, string sqlCommand)
        {
            // Splitting on '\n' alone leaves "\r" on CRLF lines; the Trim below removes it.
            string[] lines = sqlCommand.Split(new char[] { '\n' });
            StringBuilder cmdText = new StringBuilder();
            foreach (string line in lines)
            {
                // Only a line that is exactly GO, in any case and with any surrounding whitespace,
                // ends a batch; "GO 5" or GO followed by a comment is sent as SQL.
                if (String.Compare(line.Trim(), "GO", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // A GO with nothing before it, such as a second GO in a row, sends nothing.
                    if (cmdText.Length > 0)
                    {
                        ExecuteSqlCommand(connection, transaction, cmdText.ToString());
                    }
                    cmdText = new StringBuilder();
                }
                else
                {
                    // Each line is trimmed, so leading whitespace is lost, including whitespace
                    // inside multi-line string literals.
                    cmdText.Append(line.Trim());
                    cmdText.Append("\r\n");
                }
            }
            // Text after the last GO runs as a final batch; an input that ends with GO sends
            // nothing extra.
            if (cmdText.Length > 0)
            {
                ExecuteSqlCommand(connection, transaction, cmdText.ToString());
            }
        }
    }
}
