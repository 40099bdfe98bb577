// Stand-in for SQL Server, which can't run here: a plain server that lets the DatabaseLibrary's
// code run through the real System.Data.SqlClient. It speaks enough of TDS for that client (no
// encryption), keeps logins, databases, roles and users in memory (nothing on disk, no data in
// tables), and runs only the statement forms and system procedures that the library sends
// (Catalog.cs). A begun transaction works on a copy of the catalog that commit keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public class SqlServer
    {
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpListener _listener;
        private readonly object _lock = new object();
        private Catalog _catalog;

        public SqlServer(int port, string saPassword)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _catalog = new Catalog(saPassword);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>One connection: what it is logged in as, its database and its transaction.</summary>
        private class Session
        {
            public NetworkStream Stream;
            public string Database;
            public Catalog Transaction;
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var session = new Session { Stream = client.GetStream() };
                try
                {
                    byte type;
                    byte[] message;
                    while (Read(session.Stream, out type, out message))
                    {
                        if (type == 0x12)
                            Send(session, PreLoginReply());
                        else if (type == 0x10)
                        {
                            if (!LogIn(session, message))
                                return;
                        }
                        else if (session.Database == null)
                            return;
                        else if (type == 0x01)
                            Send(session, Batch(session, Unicode(message, AllHeaders(message), -1)));
                        else if (type == 0x03)
                            Send(session, Rpc(session, message));
                        else if (type == 0x0E)
                            Send(session, TransactionRequest(session, message));
                        else
                            return;
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static byte[] PreLoginReply()
        {
            // Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS, then
            // the terminator and their data.
            var reply = new Tokens();
            int offset = 5 * 5 + 1;
            int[][] options = { new[] { 0, 6 }, new[] { 1, 1 }, new[] { 2, 1 }, new[] { 3, 0 }, new[] { 4, 1 } };
            foreach (int[] option in options)
            {
                reply.Byte(option[0]).Byte(offset >> 8).Byte(offset).Byte(0).Byte(option[1]);
                offset += option[1];
            }
            return reply.Byte(0xFF).Bytes(new byte[] { 16, 0, 0, 0, 0, 0 }).Byte(2).Byte(0).Byte(0).ToArray();
        }

        private bool LogIn(Session session, byte[] login)
        {
            string user = LoginField(login, 40, false);
            string password = LoginField(login, 44, true);
            string database = LoginField(login, 68, false);
            if (database.Length == 0)
                database = "master";

            lock (_lock)
            {
                Login account;
                if (!_catalog.Logins.TryGetValue(user, out account) || account.Password != password || !account.Enabled)
                {
                    Send(session, new Tokens().Error(18456, "Login failed for user '" + user + "'.").Done(0xFD, 0x02, 0).ToArray());
                    return false;
                }
                if (!_catalog.Databases.ContainsKey(database))
                {
                    Send(session, new Tokens().Error(4060, "Cannot open database \"" + database + "\" requested by the login. The login failed.").Done(0xFD, 0x02, 0).ToArray());
                    return false;
                }
            }

            session.Database = database;
            var reply = new Tokens();
            reply.EnvChange(1, new Tokens().BVarChar(database).ToArray(), new Tokens().BVarChar("master").ToArray());
            reply.EnvChange(7, new Tokens().Byte(Collation.Length).Bytes(Collation).ToArray(), new byte[] { 0 });
            var loginAck = new Tokens().Byte(1).Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }).BVarChar("SqlServerStandIn").Bytes(new byte[] { 16, 0, 0, 0 });
            reply.Byte(0xAD).UShort(loginAck.Length).Bytes(loginAck.ToArray());
            Send(session, reply.Done(0xFD, 0, 0).ToArray());
            return true;
        }

        /// <summary>A LOGIN7 field at its offset/length pair; the password is obfuscated by the protocol.</summary>
        private static string LoginField(byte[] login, int at, bool password)
        {
            int offset = BitConverter.ToUInt16(login, at);
            int length = BitConverter.ToUInt16(login, at + 2) * 2;
            var bytes = new byte[length];
            Array.Copy(login, offset, bytes, 0, length);
            if (password)
            {
                for (int i = 0; i < length; i++)
                {
                    int b = bytes[i] ^ 0xA5;
                    bytes[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
                }
            }
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>Runs each non-blank line of a batch as one statement; the first error ends it.</summary>
        private byte[] Batch(Session session, string sql)
        {
            var reply = new Tokens();
            var statements = new List<string>();
            foreach (string line in sql.Split('\n'))
            {
                if (line.Trim().Length > 0)
                    statements.Add(line.Trim());
            }
            for (int i = 0; i < statements.Count; i++)
            {
                try
                {
                    Rows rows = Run(session, catalog => catalog.Execute(session.Database, statements[i]));
                    int more = i < statements.Count - 1 ? 0x01 : 0;
                    if (rows == null)
                        reply.Done(0xFD, more, 0);
                    else
                        reply.Rows(rows).Done(0xFD, 0x10 | more, rows.Values.Count);
                }
                catch (SqlError error)
                {
                    return reply.Error(error.Number, error.Message).Done(0xFD, 0x02, 0).ToArray();
                }
            }
            return statements.Count == 0 ? reply.Done(0xFD, 0, 0).ToArray() : reply.ToArray();
        }

        private byte[] Rpc(Session session, byte[] message)
        {
            int at = AllHeaders(message);
            int nameLength = BitConverter.ToUInt16(message, at) * 2;
            string procedure = Unicode(message, at + 2, nameLength);
            at += 2 + nameLength + 2;

            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            while (at < message.Length)
            {
                int parameterNameLength = message[at] * 2;
                string name = Unicode(message, at + 1, parameterNameLength);
                // Name, status byte, then the NVARCHAR type info: 0xE7, maximum length, collation.
                at += 1 + parameterNameLength + 1 + 1 + 2 + Collation.Length;
                int valueLength = BitConverter.ToUInt16(message, at);
                parameters[name] = valueLength == 0xFFFF ? null : Unicode(message, at + 2, valueLength);
                at += 2 + (valueLength == 0xFFFF ? 0 : valueLength);
            }

            try
            {
                Run(session, catalog => { catalog.Call(session.Database, procedure, parameters); return null; });
            }
            catch (SqlError error)
            {
                return new Tokens().Error(error.Number, error.Message).Done(0xFE, 0x02, 0).ToArray();
            }
            return new Tokens().Byte(0x79).Int(0).Done(0xFE, 0, 0).ToArray();
        }

        /// <summary>Request 5 begins a transaction, 7 commits it and 8 rolls it back.</summary>
        private byte[] TransactionRequest(Session session, byte[] message)
        {
            int request = BitConverter.ToUInt16(message, AllHeaders(message));
            var descriptor = new Tokens().Byte(8).Long(session.GetHashCode()).ToArray();
            var reply = new Tokens();
            lock (_lock)
            {
                if (request == 5)
                {
                    session.Transaction = _catalog.Copy();
                    reply.EnvChange(8, descriptor, new byte[] { 0 });
                }
                else
                {
                    if (request == 7 && session.Transaction != null)
                        _catalog = session.Transaction;
                    session.Transaction = null;
                    reply.EnvChange(request == 7 ? 10 : 9, new byte[] { 0 }, descriptor);
                }
            }
            return reply.Done(0xFD, 0, 0).ToArray();
        }

        /// <summary>Runs on the connection's transaction copy, or on the server's catalog.</summary>
        private Rows Run(Session session, Func<Catalog, Rows> work)
        {
            lock (_lock)
                return work(session.Transaction ?? _catalog);
        }

        private static int AllHeaders(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        private static string Unicode(byte[] bytes, int offset, int length)
        {
            return Encoding.Unicode.GetString(bytes, offset, length < 0 ? bytes.Length - offset : length);
        }

        /// <summary>Reads one message, which may span several packets.</summary>
        private static bool Read(Stream stream, out byte type, out byte[] message)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            type = 0;
            message = null;
            do
            {
                if (!ReadFully(stream, header, 8))
                    return false;
                type = header[0];
                var payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, payload, payload.Length))
                    return false;
                body.Write(payload, 0, payload.Length);
            }
            while ((header[1] & 0x01) == 0);
            message = body.ToArray();
            return true;
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        /// <summary>Sends a reply as tabular-result packets of at most PacketSize bytes.</summary>
        private static void Send(Session session, byte[] reply)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(PacketSize - 8, reply.Length - offset);
                bool last = offset + length == reply.Length;
                var packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(reply, offset, packet, 8, length);
                session.Stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < reply.Length);
        }

        /// <summary>Builds the tokens of a reply, integers little-endian.</summary>
        private class Tokens
        {
            private readonly MemoryStream _buffer = new MemoryStream();

            public int Length
            {
                get { return (int)_buffer.Length; }
            }

            public Tokens Byte(int value)
            {
                _buffer.WriteByte((byte)value);
                return this;
            }

            public Tokens UShort(int value)
            {
                return Byte(value).Byte(value >> 8);
            }

            public Tokens Int(int value)
            {
                return UShort(value).UShort(value >> 16);
            }

            public Tokens Long(long value)
            {
                return Int((int)value).Int((int)(value >> 32));
            }

            public Tokens Bytes(byte[] bytes)
            {
                _buffer.Write(bytes, 0, bytes.Length);
                return this;
            }

            public Tokens BVarChar(string text)
            {
                return Byte(text.Length).Bytes(Encoding.Unicode.GetBytes(text));
            }

            public Tokens UsVarChar(string text)
            {
                return UShort(text.Length).Bytes(Encoding.Unicode.GetBytes(text));
            }

            /// <summary>ENVCHANGE with its new and old values, each already length-prefixed.</summary>
            public Tokens EnvChange(int type, byte[] newValue, byte[] oldValue)
            {
                return Byte(0xE3).UShort(1 + newValue.Length + oldValue.Length).Byte(type).Bytes(newValue).Bytes(oldValue);
            }

            public Tokens Error(int number, string message)
            {
                var error = new Tokens().Int(number).Byte(1).Byte(16).UsVarChar(message).BVarChar("SqlServerStandIn").BVarChar("").Int(1);
                return Byte(0xAA).UShort(error.Length).Bytes(error.ToArray());
            }

            public Tokens Done(int token, int status, long count)
            {
                return Byte(token).UShort(status).UShort(0).Long(count);
            }

            /// <summary>COLMETADATA for one NVARCHAR column, then a ROW for each value.</summary>
            public Tokens Rows(Rows rows)
            {
                Byte(0x81).UShort(1).Int(0).UShort(0x01).Byte(0xE7).UShort(8000).Bytes(Collation).BVarChar(rows.Column);
                foreach (string value in rows.Values)
                {
                    byte[] bytes = Encoding.Unicode.GetBytes(value);
                    Byte(0xD1).UShort(bytes.Length).Bytes(bytes);
                }
                return this;
            }

            public byte[] ToArray()
            {
                return _buffer.ToArray();
            }
        }
    }

    public static class Program
    {
        /// <summary>mono SqlServerStandIn.exe PORT SA_PASSWORD</summary>
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono SqlServerStandIn.exe PORT SA_PASSWORD");
                Environment.Exit(2);
            }
            new SqlServer(int.Parse(args[0]), args[1]).Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
