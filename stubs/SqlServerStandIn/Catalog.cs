// Part of the SQL Server stand-in (see SqlServer.cs): what the server keeps, in memory, and the
// statements and procedures that run against it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public class SqlError : Exception
    {
        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }

    /// <summary>Rows of one NVARCHAR column.</summary>
    public class Rows
    {
        public string Column;
        public List<string> Values = new List<string>();
    }

    public class Login
    {
        public string Password;
        public bool Enabled = true;
        public string DefaultDatabase;
        public HashSet<string> ServerRoles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Login Copy()
        {
            var copy = (Login)MemberwiseClone();
            copy.ServerRoles = new HashSet<string>(ServerRoles, StringComparer.OrdinalIgnoreCase);
            return copy;
        }
    }

    public class Role
    {
        public string Owner;
        public HashSet<string> Members = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    public class Database
    {
        /// <summary>Roles by name.</summary>
        public Dictionary<string, Role> Roles = new Dictionary<string, Role>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Users by name, each with the login it is mapped to.</summary>
        public Dictionary<string, string> Users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "dbo", "sa" } };

        public Database Copy()
        {
            var copy = new Database { Users = new Dictionary<string, string>(Users, StringComparer.OrdinalIgnoreCase) };
            foreach (var role in Roles)
                copy.Roles.Add(role.Key, new Role { Owner = role.Value.Owner, Members = new HashSet<string>(role.Value.Members, StringComparer.OrdinalIgnoreCase) });
            return copy;
        }
    }

    public class Catalog
    {
        private static readonly string[] FixedServerRoles = { "sysadmin", "securityadmin", "serveradmin", "setupadmin", "processadmin", "diskadmin", "dbcreator", "bulkadmin" };
        private const string Name = @"\[((?:[^\]]|\]\])*)\]";
        private const string Text = @"'((?:[^']|'')*)'";
        private const string ForXml = @"( FOR XML RAW(, ROOT\('([^']*)'\))?)?";

        public Dictionary<string, Login> Logins = new Dictionary<string, Login>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, Database> Databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);

        public Catalog(string saPassword)
        {
            var sa = new Login { Password = saPassword, DefaultDatabase = "master" };
            sa.ServerRoles.Add("sysadmin");
            Logins.Add("sa", sa);
            foreach (var name in new[] { "master", "tempdb", "model", "msdb" })
                Databases.Add(name, new Database());
        }

        private Catalog()
        {
        }

        public Catalog Copy()
        {
            var copy = new Catalog();
            foreach (var login in Logins)
                copy.Logins.Add(login.Key, login.Value.Copy());
            foreach (var database in Databases)
                copy.Databases.Add(database.Key, database.Value.Copy());
            return copy;
        }

        /// <summary>Runs one statement in the database named; returns its rows, or null for none.</summary>
        public Rows Execute(string databaseName, string statement)
        {
            Match m;
            if (Is(statement, "CREATE DATABASE " + Name, out m))
            {
                if (Databases.ContainsKey(Unquote(m, 1)))
                    throw new SqlError(1801, "Database '" + Unquote(m, 1) + "' already exists. Choose a different database name.");
                Databases.Add(Unquote(m, 1), new Database());
            }
            else if (Is(statement, "DROP DATABASE " + Name, out m))
            {
                if (!Databases.Remove(Unquote(m, 1)))
                    throw new SqlError(3701, "Cannot drop the database '" + Unquote(m, 1) + "', because it does not exist or you do not have permission.");
            }
            else if (Is(statement, @"SELECT \[Name\] FROM \[sys\]\.\[sysdatabases\]" + ForXml, out m))
                return Select("Name", Databases.Keys, m);
            else if (Is(statement, "CREATE LOGIN " + Name + " WITH PASSWORD = " + Text + "( MUST_CHANGE)?(, DEFAULT_DATABASE=" + Name + ")?(, CHECK_EXPIRATION=ON, CHECK_POLICY=ON)?", out m))
            {
                if (Logins.ContainsKey(Unquote(m, 1)))
                    throw new SqlError(15025, "The server principal '" + Unquote(m, 1) + "' already exists.");
                Logins.Add(Unquote(m, 1), new Login { Password = Unquote(m, 2), DefaultDatabase = m.Groups[4].Success ? Unquote(m, 5) : "master" });
            }
            else if (Is(statement, "DROP LOGIN " + Name, out m))
            {
                if (!Logins.Remove(Unquote(m, 1)))
                    throw new SqlError(15151, "Cannot drop the login '" + Unquote(m, 1) + "', because it does not exist or you do not have permission.");
            }
            else if (Is(statement, "ALTER LOGIN " + Name + " WITH PASSWORD=" + Text + "( OLD_PASSWORD=" + Text + ")?", out m))
            {
                Login login = AlteredLogin(Unquote(m, 1));
                if (m.Groups[3].Success && login.Password != Unquote(m, 4))
                    throw new SqlError(15151, "Cannot alter the login '" + Unquote(m, 1) + "', because it does not exist or you do not have permission.");
                login.Password = Unquote(m, 2);
            }
            else if (Is(statement, "ALTER LOGIN " + Name + " (ENABLE|DISABLE)", out m))
                AlteredLogin(Unquote(m, 1)).Enabled = m.Groups[2].Value.ToUpperInvariant() == "ENABLE";
            else if (Is(statement, "CREATE ROLE " + Name + "( AUTHORIZATION " + Name + ")?", out m))
            {
                Database database = Use(databaseName);
                string owner = m.Groups[2].Success ? Unquote(m, 3) : "dbo";
                if (!IsPrincipal(database, owner))
                    throw new SqlError(15151, "Cannot find the user '" + owner + "', because it does not exist or you do not have permission.");
                NewPrincipal(database, Unquote(m, 1));
                database.Roles.Add(Unquote(m, 1), new Role { Owner = owner });
            }
            else if (Is(statement, "DROP ROLE " + Name, out m))
            {
                if (!Use(databaseName).Roles.Remove(Unquote(m, 1)))
                    throw new SqlError(15151, "Cannot drop the role '" + Unquote(m, 1) + "', because it does not exist or you do not have permission.");
            }
            else if (Is(statement, @"SELECT \[name\] FROM sys\.database_principals WHERE \[type\]='R' AND \[is_fixed_role\]=0" + ForXml, out m))
                return Select("name", Use(databaseName).Roles.Keys, m);
            else if (Is(statement, "CREATE USER " + Name + "( FOR LOGIN " + Name + ")?", out m))
            {
                Database database = Use(databaseName);
                string loginName = m.Groups[2].Success ? Unquote(m, 3) : Unquote(m, 1);
                if (!Logins.ContainsKey(loginName))
                    throw new SqlError(15007, "'" + loginName + "' is not a valid login or you do not have permission.");
                NewPrincipal(database, Unquote(m, 1));
                database.Users.Add(Unquote(m, 1), loginName);
            }
            else if (Is(statement, "DROP USER " + Name, out m))
            {
                Database database = Use(databaseName);
                if (!database.Users.Remove(Unquote(m, 1)))
                    throw new SqlError(15151, "Cannot drop the user '" + Unquote(m, 1) + "', because it does not exist or you do not have permission.");
                foreach (Role role in database.Roles.Values)
                    role.Members.Remove(Unquote(m, 1));
            }
            else
                throw new SqlError(102, "Incorrect syntax near '" + statement.Split(' ')[0] + "'.");
            return null;
        }

        /// <summary>Runs one of the system procedures that the library calls.</summary>
        public void Call(string databaseName, string procedure, IDictionary<string, string> parameters)
        {
            switch (procedure.ToLowerInvariant())
            {
                case "sp_addsrvrolemember":
                    Login login;
                    if (!Logins.TryGetValue(Parameter(parameters, "@loginame"), out login))
                        throw new SqlError(15007, "'" + parameters["@loginame"] + "' is not a valid login or you do not have permission.");
                    string serverRole = Parameter(parameters, "@rolename");
                    if (!FixedServerRoles.Contains(serverRole, StringComparer.OrdinalIgnoreCase))
                        throw new SqlError(15412, "'" + serverRole + "' is not a known fixed role.");
                    login.ServerRoles.Add(serverRole);
                    break;
                case "sp_addrolemember":
                case "sp_droprolemember":
                    Database database = Use(databaseName);
                    Role role;
                    if (!database.Roles.TryGetValue(Parameter(parameters, "@rolename"), out role))
                        throw new SqlError(15151, "Cannot alter the role '" + parameters["@rolename"] + "', because it does not exist or you do not have permission.");
                    string member = Parameter(parameters, "@membername");
                    bool add = procedure.ToLowerInvariant() == "sp_addrolemember";
                    if (!IsPrincipal(database, member))
                        throw new SqlError(15151, "Cannot " + (add ? "add" : "drop") + " the principal '" + member + "', because it does not exist or you do not have permission.");
                    if (add)
                        role.Members.Add(member);
                    else
                        role.Members.Remove(member);
                    break;
                default:
                    throw new SqlError(2812, "Could not find stored procedure '" + procedure + "'.");
            }
        }

        private static bool Is(string statement, string pattern, out Match match)
        {
            match = Regex.Match(statement, "^" + pattern + "$", RegexOptions.IgnoreCase);
            return match.Success;
        }

        /// <summary>A bracketed name or a quoted string of the match, its doubled closing character made single.</summary>
        private static string Unquote(Match match, int group)
        {
            Group value = match.Groups[group];
            string quote = match.Value[value.Index - match.Index - 1] == '[' ? "]" : "'";
            return value.Value.Replace(quote + quote, quote);
        }

        private static string Parameter(IDictionary<string, string> parameters, string name)
        {
            string value;
            if (!parameters.TryGetValue(name, out value))
                throw new SqlError(201, "Procedure or function expects parameter '" + name + "', which was not supplied.");
            return value;
        }

        private static Rows Select(string column, IEnumerable<string> names, Match forXml)
        {
            if (!forXml.Groups[1].Success)
                return new Rows { Column = column, Values = names.ToList() };

            var xml = new StringBuilder();
            foreach (string name in names)
                xml.Append("<row " + column + "=\"" + SecurityElement.Escape(name) + "\"/>");
            var rows = new Rows { Column = "XML_F52E2B61-18A1-11d1-B105-00805F49916B" };
            if (xml.Length > 0)
                rows.Values.Add(forXml.Groups[2].Success ? "<" + forXml.Groups[3].Value + ">" + xml + "</" + forXml.Groups[3].Value + ">" : xml.ToString());
            return rows;
        }

        private Login AlteredLogin(string name)
        {
            Login login;
            if (!Logins.TryGetValue(name, out login))
                throw new SqlError(15151, "Cannot alter the login '" + name + "', because it does not exist or you do not have permission.");
            return login;
        }

        private Database Use(string name)
        {
            Database database;
            if (!Databases.TryGetValue(name, out database))
                throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            return database;
        }

        private static bool IsPrincipal(Database database, string name)
        {
            return database.Users.ContainsKey(name) || database.Roles.ContainsKey(name);
        }

        private static void NewPrincipal(Database database, string name)
        {
            if (IsPrincipal(database, name))
                throw new SqlError(15023, "User, group, or role '" + name + "' already exists in the current database.");
        }
    }
}
