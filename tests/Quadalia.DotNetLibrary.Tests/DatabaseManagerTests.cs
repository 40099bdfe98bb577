/*
 * Integration tests for DatabaseManager and SqlDataWrapper, run against a SQL Server that
 * SqlServerFixture starts once for the whole test class on a fixed local port. Server-level work
 * such as databases and logins goes through a DatabaseManager with no database. Database-level
 * work such as users, roles and batches goes through a second manager bound to a database the test
 * creates itself. Failures are checked by the SqlException error number rather than by message
 * text. Every test uses its own database and login names, so tests sharing the one server never
 * collide.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Linq;
using Quadalia.DotNetLibrary.DatabaseLibrary;
using SqlServerStandIn;
using Xunit;

namespace Quadalia.DotNetLibrary.Tests
{
    /// <summary>
    /// Shared through IClassFixture: xUnit builds it before the first test, which starts the
    /// server, and disposes it after the last test, which stops the server.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        private const int Port = 14331;
        /// <summary>
        /// The server is given the same sa password that ConnectionString uses by default, so
        /// strings built without explicit credentials log in as sa.
        /// </summary>
        private readonly SqlServer _server = new SqlServer(Port, "Sa_Passw0rd");

        public SqlServerFixture()
        {
            _server.Start();
        }

        public static string ConnectionString(string database, string user = "sa", string password = "Sa_Passw0rd", bool pooling = true)
        {
            return "Server=127.0.0.1," + Port + (database == null ? "" : ";Database=" + database) +
                ";User ID=" + user + ";Password=" + password + ";Pooling=" + pooling;
        }

        public void Dispose()
        {
            _server.Stop();
        }
    }

    public class DatabaseManagerTests : IClassFixture<SqlServerFixture>
    {
        /// <summary>
        /// Server-level manager; xUnit creates a new test class instance per test, so each test
        /// gets a fresh one.
        /// </summary>
        private readonly DatabaseManager _server = new DatabaseManager(SqlServerFixture.ConnectionString(null));

        /// <summary>
        /// Assert.Throws requires exactly SqlException and returns it, so callers compare the
        /// server's error number.
        /// </summary>
        private static int ErrorNumber(Action action)
        {
            return Assert.Throws<SqlException>(action).Number;
        }

        /// <summary>
        /// Returns the exception from opening, or null when the login succeeds. Pooling is off so
        /// every call authenticates anew; otherwise a pooled connection opened earlier with the
        /// same string could be handed back after a password change, disable or drop.
        /// </summary>
        private static Exception ConnectAs(string user, string password)
        {
            using (var connection = new SqlConnection(SqlServerFixture.ConnectionString(null, user, password, false)))
                return Record.Exception(() => connection.Open());
        }

        /// <summary>
        /// The database is created through the server-level manager first, so the returned
        /// manager's Users, Roles and SqlBatch act inside it.
        /// </summary>
        private DatabaseManager NewDatabase(string name)
        {
            _server.SqlServerInstance.CreateDatabase(name);
            return new DatabaseManager(SqlServerFixture.ConnectionString(name));
        }

        [Fact]
        public void DatabasesAreCreatedListedAndDropped()
        {
            _server.SqlServerInstance.CreateDatabase("Shop");
            Assert.Contains("Shop", _server.SqlServerInstance.GetDatabases());
            // Creating the same name again must fail with the server's number for a duplicate
            // database.
            Assert.Equal(1801, ErrorNumber(() => _server.SqlServerInstance.CreateDatabase("Shop")));

            _server.SqlServerInstance.DropDatabase("Shop");
            Assert.DoesNotContain("Shop", _server.SqlServerInstance.GetDatabases());
            // Dropping a database that is already gone reports a different number.
            Assert.Equal(3701, ErrorNumber(() => _server.SqlServerInstance.DropDatabase("Shop")));
        }

        [Fact]
        public void LoginsAreCreatedAndDropped()
        {
            // The apostrophe in the password checks that CreateLogin quotes the literal, since
            // connecting with the same text must succeed.
            _server.Logins.CreateLogin("plain", "it's secret");
            _server.Logins.CreateLogin("options", "Pa55word", true, "master");
            Assert.Null(ConnectAs("plain", "it's secret"));
            Assert.Null(ConnectAs("options", "Pa55word"));
            Assert.Equal(15025, ErrorNumber(() => _server.Logins.CreateLogin("plain", "other")));

            _server.Logins.DropLogin("plain");
            // ConnectAs returns rather than throws, so IsType first checks the exception is a
            // SqlException before Number is read.
            Assert.Equal(18456, Assert.IsType<SqlException>(ConnectAs("plain", "it's secret")).Number);
            Assert.Equal(15151, ErrorNumber(() => _server.Logins.DropLogin("plain")));
        }

        [Fact]
        public void PasswordsAreResetAndChanged()
        {
            _server.Logins.CreateLogin("carol", "first");

            // ResetPassword needs no old password; afterwards only the new one connects.
            _server.Logins.ResetPassword("carol", "second");
            Assert.Null(ConnectAs("carol", "second"));
            Assert.NotNull(ConnectAs("carol", "first"));

            // A wrong old password makes ChangePassword fail and leaves the password as it was, as
            // the next connect shows.
            Assert.Equal(15151, ErrorNumber(() => _server.Logins.ChangePassword("carol", "wrong", "third")));
            Assert.Null(ConnectAs("carol", "second"));
            _server.Logins.ChangePassword("carol", "second", "third");
            Assert.Null(ConnectAs("carol", "third"));
        }

        [Fact]
        public void DisabledLoginIsRefusedUntilEnabled()
        {
            _server.Logins.CreateLogin("dave", "secret");

            _server.Logins.Disable("dave");
            // A disabled login is refused with the same number as a dropped one, and Enable
            // restores it with its password unchanged.
            Assert.Equal(18456, Assert.IsType<SqlException>(ConnectAs("dave", "secret")).Number);
            _server.Logins.Enable("dave");
            Assert.Null(ConnectAs("dave", "secret"));
        }

        [Fact]
        public void AddServerRoleMemberNeedsAnExistingLogin()
        {
            _server.Logins.CreateLogin("erin", "secret");

            _server.Logins.AddServerRoleMember("erin", FixedServerRole.DBCreator);
            // A login that does not exist cannot be added to a fixed server role.
            Assert.Equal(15007, ErrorNumber(() => _server.Logins.AddServerRoleMember("nobody", FixedServerRole.SysAdmin)));
        }

        [Fact]
        public void RolesAreCreatedWithMembersAndDropped()
        {
            DatabaseManager database = NewDatabase("roles");
            _server.Logins.CreateLogin("frank", "secret");
            // CreateRole is given this user as its second argument, so the user must already exist
            // in the database.
            database.Users.CreateUser("frank");

            database.Roles.CreateRole("editors", "frank");
            // Only the role made here is listed, so ListRoles leaves out the database's built-in
            // roles.
            Assert.Equal(new[] { "editors" }, database.Roles.ListRoles());
            Assert.Equal(15023, ErrorNumber(() => database.Roles.CreateRole("editors")));
            database.Roles.AddRoleMember("editors", "frank");
            database.Roles.DropRoleMember("editors", "frank");
            // An unknown member and an unknown role both report the same number.
            Assert.Equal(15151, ErrorNumber(() => database.Roles.AddRoleMember("editors", "nobody")));
            Assert.Equal(15151, ErrorNumber(() => database.Roles.AddRoleMember("nothing", "frank")));

            database.Roles.DropRole("editors");
            Assert.Empty(database.Roles.ListRoles());
            Assert.Equal(15151, ErrorNumber(() => database.Roles.DropRole("editors")));
        }

        [Fact]
        public void UsersAreCreatedForLoginsAndDropped()
        {
            DatabaseManager database = NewDatabase("users");
            _server.Logins.CreateLogin("gina", "secret");
            _server.Logins.CreateLogin("hank", "secret");

            database.Users.CreateUser("gina");
            // This overload gives the user a name different from its login; DropUser later takes
            // the user name.
            database.Users.CreateUser("henry", "hank");
            Assert.Equal(15023, ErrorNumber(() => database.Users.CreateUser("gina")));
            // A user for a login that does not exist fails with the same number
            // AddServerRoleMember gives for a missing login.
            Assert.Equal(15007, ErrorNumber(() => database.Users.CreateUser("ivy")));

            database.Users.DropUser("henry");
            Assert.Equal(15151, ErrorNumber(() => database.Users.DropUser("henry")));
        }

        [Fact]
        public void BatchFileIsSplitOnGoLines()
        {
            DatabaseManager database = NewDatabase("batchfile");
            string file = Path.GetTempFileName();
            // GO separators appear in upper and lower case, with CRLF endings and a trailing GO;
            // both batches must run.
            File.WriteAllText(file, "CREATE ROLE [first]\r\nGO\r\nCREATE ROLE [second]\r\ngo\r\n");

            database.SqlBatch.ExecuteSqlBatchFile(file);

            Assert.Equal(new[] { "first", "second" }, database.Roles.ListRoles());
        }

        [Fact]
        public void FailingScriptRollsBackEveryScript()
        {
            DatabaseManager database = NewDatabase("rollback");

            // The second script holds two batches, and its last one re-creates the role the first
            // script made, so three statements succeed before the failure.
            // Assert.Throws<Exception> needs exactly System.Exception, so the method must wrap the
            // server error rather than let a SqlException through.
            Assert.Throws<Exception>(() => database.SqlBatch.ExecuteSqlBatchesInTransaction(
                new[] { "CREATE ROLE [kept]", "CREATE ROLE [also]\nGO\nCREATE ROLE [kept]" }));

            // No role survives, so all three statements from both scripts were rolled back as one
            // transaction.
            Assert.Empty(database.Roles.ListRoles());
        }

        [Fact]
        public void ScriptsRunFromEmbeddedResourceManifest()
        {
            DatabaseManager database = NewDatabase("embedded");

            // The scripts are read from an embedded resource of this test assembly, named by the
            // second argument.
            database.SqlBatch.ExecuteSqlBatchesInTransaction(GetType().Assembly, "Quadalia.DotNetLibrary.Tests.sql.manifest.txt");

            Assert.Equal(new[] { "owners", "readers" }, database.Roles.ListRoles());
        }

        [Fact]
        public void SqlDataWrapperRunsScalarXmlAndProcedures()
        {
            NewDatabase("wrapper");
            // With Max Pool Size=1, a call that kept its connection open would make the next call
            // wait and fail after the five-second Connect Timeout, so the calls that follow check
            // that each one releases its connection.
            var wrapper = new SqlDataWrapper(SqlServerFixture.ConnectionString("wrapper") + ";Max Pool Size=1;Connect Timeout=5");
            // Yields one row element per non-fixed role under a roles root, and no result when no
            // such role exists.
            const string roles = "SELECT [name] FROM sys.database_principals WHERE [type]='R' AND [is_fixed_role]=0 FOR XML RAW, ROOT('roles')";

            Assert.Equal("master", wrapper.ExecuteScalar("SELECT [Name] FROM [sys].[sysdatabases]", CommandType.Text, null));
            // With no user role yet, ExecuteXmlReader returns null rather than an empty document.
            Assert.Null(wrapper.ExecuteXmlReader(roles, CommandType.Text));

            wrapper.ExecuteNonQuery("CREATE ROLE [staff]");
            XDocument xml = wrapper.ExecuteXmlReader(roles, CommandType.Text);
            Assert.Equal("<roles><row name=\"staff\" /></roles>", xml.ToString(SaveOptions.DisableFormatting));

            var parameters = new[] { new SqlParameter("@rolename", "staff"), new SqlParameter("@membername", "dbo") };
            wrapper.ExecuteNonQuery("sp_addrolemember", CommandType.StoredProcedure, parameters);
            var missing = new[] { new SqlParameter("@rolename", "none"), new SqlParameter("@membername", "dbo") };
            // A failing stored procedure surfaces as the SqlException itself, unlike
            // ExecuteSqlBatchesInTransaction, which throws a plain Exception.
            Assert.Equal(15151, ErrorNumber(() => wrapper.ExecuteNonQuery("sp_addrolemember", CommandType.StoredProcedure, missing)));
        }
    }
}
