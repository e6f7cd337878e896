// A stand-in for SQL Server, there only so that the site runs where no SQL Server can be had.
// It speaks just enough of SQL Server's wire protocol (TDS 7.4) to System.Data.SqlClient and hands
// each statement, with its parameters, to SQLite, which does the real work.
// Usage: SqlServer <database file> <schema file> [port, 1433 unless told]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public static class Program
    {
        static SqliteConnection db;
        static readonly object dbLock = new object();
        static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public static void Main(string[] args)
        {
            bool isNew = !File.Exists(args[0]);
            db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = args[0] }.ToString());
            db.Open();
            if (isNew)
            {
                // Only the T-SQL that the schema uses: IDENTITY keys and (MAX) lengths.
                string schema = File.ReadAllText(args[1]);
                schema = Regex.Replace(schema, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
                schema = Regex.Replace(schema, @"\(\s*MAX\s*\)", "", RegexOptions.IgnoreCase);
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = schema;
                    cmd.ExecuteNonQuery();
                }
            }

            // Only the loopback address is bound, so only clients on the same machine can connect,
            // unlike SQL Server, which can also accept connections over the network.
            var listener = new TcpListener(IPAddress.Loopback, args.Length > 2 ? int.Parse(args[2]) : 1433);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on " + listener.LocalEndpoint);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                int packetSize = 4096;
                byte type;
                byte[] request;
                while ((request = Receive(stream, out type)) != null)
                {
                    var answer = new MemoryStream();
                    var w = new BinaryWriter(answer);
                    int size = packetSize;
                    if (type == 0x12)
                    {
                        // PRELOGIN: VERSION and ENCRYPTION (0x02, not supported), then the terminator.
                        w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 0x02 });
                    }
                    else if (type == 0x10)
                    {
                        // The login is answered as a success without any check of the user name or
                        // password it carries, unlike SQL Server, which refuses a login with wrong
                        // credentials.
                        packetSize = BitConverter.ToInt32(request, 8);
                        Token(w, 0xE3, t => { t.Write((byte)1); BVarChar(t, "rentals"); BVarChar(t, "master"); });
                        Token(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(collation); t.Write((byte)0); });
                        Token(w, 0xE3, t => { t.Write((byte)4); BVarChar(t, packetSize.ToString()); BVarChar(t, "4096"); });
                        Token(w, 0xAD, t => { t.Write((byte)1); t.Write(new byte[] { 0x74, 0, 0, 4 }); BVarChar(t, "SQL Server stand-in"); t.Write(new byte[] { 11, 0, 0, 0 }); });
                        w.Write((byte)0xFD);
                        w.Write((ushort)0);
                        w.Write((ushort)0);
                        w.Write(0UL);
                    }
                    else
                    {
                        Execute(type, request, w);
                    }
                    w.Flush();
                    Send(stream, answer.ToArray(), size);
                }
            }
        }

        static byte[] Receive(Stream stream, out byte type)
        {
            var payload = new MemoryStream();
            var header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header))
                {
                    return null;
                }
                type = header[0];
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, body))
                {
                    return null;
                }
                payload.Write(body, 0, body.Length);
            }
            while ((header[1] & 0x01) == 0);
            return payload.ToArray();
        }

        static bool ReadFully(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        static void Send(Stream stream, byte[] data, int packetSize)
        {
            int room = packetSize - 8;
            byte id = 1;
            for (int offset = 0; offset == 0 || offset < data.Length; offset += room)
            {
                int n = Math.Min(room, data.Length - offset);
                bool last = offset + n >= data.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 }, 0, 8);
                stream.Write(data, offset, n);
            }
        }

        // An RPC request to sp_executesql: @stmt, @params, then one value a parameter.
        static void Execute(byte type, byte[] request, BinaryWriter w)
        {
            try
            {
                // Only RPC requests are served, and a plain SQL batch gets an error back, unlike
                // SQL Server, which runs batches as well.
                if (type != 0x03)
                {
                    throw new NotSupportedException("packet type 0x" + type.ToString("X2") + " is not supported");
                }
                var r = new BinaryReader(new MemoryStream(request));
                r.ReadBytes(r.ReadInt32() - 4);
                ushort nameLength = r.ReadUInt16();
                // The procedure name or id is read past and never checked, so every RPC runs as
                // sp_executesql, unlike SQL Server, which runs the procedure it names.
                r.ReadBytes(nameLength == 0xFFFF ? 2 : nameLength * 2);
                r.ReadUInt16();
                string sql = null;
                var parameters = new List<KeyValuePair<string, object>>();
                for (int index = 0; r.BaseStream.Position < r.BaseStream.Length; index++)
                {
                    string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    r.ReadByte();
                    object value = ReadValue(r);
                    if (index == 0)
                    {
                        sql = (string)value;
                    }
                    else if (index > 1)
                    {
                        parameters.Add(new KeyValuePair<string, object>(name, value));
                    }
                }

                lock (dbLock)
                {
                    using (var cmd = db.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        foreach (var p in parameters)
                        {
                            cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                        }
                        using (var reader = cmd.ExecuteReader())
                        {
                            long count = 0;
                            if (reader.FieldCount > 0)
                            {
                                var kinds = Columns(reader, w);
                                for (; reader.Read(); count++)
                                {
                                    Row(reader, kinds, w);
                                }
                            }
                            else
                            {
                                count = reader.RecordsAffected;
                            }
                            Done(w, 0xFF, 0x0011, reader.FieldCount > 0 ? 0xC1 : 0, count);
                        }
                    }
                }
                w.Write((byte)0x79);
                w.Write(0);
                Done(w, 0xFE, 0, 0xE0, 0);
            }
            catch (Exception e)
            {
                Token(w, 0xAA, t =>
                {
                    // Every failure is reported with this one error number and severity and the
                    // exception's message, unlike SQL Server, whose errors each carry their own
                    // number and severity.
                    t.Write(50000);
                    t.Write((byte)1);
                    t.Write((byte)16);
                    t.Write((ushort)e.Message.Length);
                    t.Write(Encoding.Unicode.GetBytes(e.Message));
                    BVarChar(t, "SQL Server stand-in");
                    BVarChar(t, "");
                    t.Write(1);
                });
                Done(w, 0xFE, 0x0002, 0xE0, 0);
            }
        }

        static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            // Only integer, character and binary parameters are read, and any other parameter type
            // ends the request with an error, unlike SQL Server, which accepts the other types
            // too.
            switch (type)
            {
                case 0x26:
                    r.ReadByte();
                    switch (r.ReadByte())
                    {
                        case 0: return null;
                        case 1: return r.ReadByte();
                        case 2: return r.ReadInt16();
                        case 4: return r.ReadInt32();
                        default: return r.ReadInt64();
                    }
                case 0xE7:
                case 0xA7:
                    ushort max = r.ReadUInt16();
                    r.ReadBytes(5);
                    byte[] text = ReadBytes(r, max);
                    return text == null ? null : (type == 0xE7 ? Encoding.Unicode : Encoding.Latin1).GetString(text);
                case 0xA5:
                case 0xAD:
                    return ReadBytes(r, r.ReadUInt16());
                default:
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2") + " is not supported");
            }
        }

        // A value of a variable length: a length before the bytes, or PLP chunks where the type is (max).
        static byte[] ReadBytes(BinaryReader r, ushort max)
        {
            if (max != 0xFFFF)
            {
                ushort length = r.ReadUInt16();
                return length == 0xFFFF ? null : r.ReadBytes(length);
            }
            if (r.ReadUInt64() == ulong.MaxValue)
            {
                return null;
            }
            var data = new MemoryStream();
            for (int chunk; (chunk = r.ReadInt32()) != 0; )
            {
                data.Write(r.ReadBytes(chunk), 0, chunk);
            }
            return data.ToArray();
        }

        // COLMETADATA: integers as intn, blobs as varbinary(max), everything else as nvarchar(max).
        static char[] Columns(SqliteDataReader reader, BinaryWriter w)
        {
            var kinds = new char[reader.FieldCount];
            w.Write((byte)0x81);
            w.Write((ushort)kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                string declared = reader.GetDataTypeName(i).ToUpperInvariant();
                // Columns are typed by their declared type name alone, so any integer column comes
                // back as an 8-byte value and most others as nvarchar(max), unlike SQL Server,
                // which describes each column by its real type and length.
                kinds[i] = declared.Contains("INT") ? 'i' : declared.Contains("BINARY") || declared.Contains("BLOB") ? 'b' : 's';
                w.Write(0);
                w.Write((ushort)0x0001);
                if (kinds[i] == 'i')
                {
                    w.Write(new byte[] { 0x26, 8 });
                }
                else if (kinds[i] == 'b')
                {
                    w.Write((byte)0xA5);
                    w.Write((ushort)0xFFFF);
                }
                else
                {
                    w.Write((byte)0xE7);
                    w.Write((ushort)0xFFFF);
                    w.Write(collation);
                }
                BVarChar(w, reader.GetName(i));
            }
            return kinds;
        }

        static void Row(SqliteDataReader reader, char[] kinds, BinaryWriter w)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < kinds.Length; i++)
            {
                bool isNull = reader.IsDBNull(i);
                if (kinds[i] == 'i')
                {
                    w.Write((byte)(isNull ? 0 : 8));
                    if (!isNull)
                    {
                        w.Write(reader.GetInt64(i));
                    }
                }
                else if (isNull)
                {
                    w.Write(ulong.MaxValue);
                }
                else
                {
                    byte[] data = kinds[i] == 'b' ? reader.GetFieldValue<byte[]>(i) : Encoding.Unicode.GetBytes(reader.GetString(i));
                    w.Write((ulong)data.Length);
                    if (data.Length > 0)
                    {
                        w.Write(data.Length);
                        w.Write(data);
                    }
                    w.Write(0);
                }
            }
        }

        static void Done(BinaryWriter w, byte token, int status, int command, long count)
        {
            w.Write(token);
            w.Write((ushort)status);
            w.Write((ushort)command);
            w.Write(count);
        }

        static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            var data = new MemoryStream();
            var t = new BinaryWriter(data);
            body(t);
            t.Flush();
            w.Write(token);
            w.Write((ushort)data.Length);
            w.Write(data.ToArray());
        }

        static void BVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
