// Stand-in for SQL Server (not Microsoft's server): one client session of the TDS protocol.
// PRELOGIN (no encryption), LOGIN7, SQL batches and RPC calls (stored procedures and
// sp_executesql) are run on PostgreSQL; their result sets, output parameters, row counts and
// errors go back as TDS tokens.
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;
using NpgsqlTypes;

/// <summary>
/// Reads each client message whole from the socket, dispatches it by type, and writes every answer
/// token into one in-memory buffer that Flush then cuts into packets, so a request's reply goes out
/// only after the request has run to the end. LOGIN7 opens the PostgreSQL connection that later
/// batches and RPC calls share. Result sets are read fully into memory before any token is written,
/// and each column's TDS type is picked from the rows read.
/// </summary>
sealed class TdsSession
{
    /// <summary>
    /// The packet size is fixed: the size a client asks for in LOGIN7 is ignored and this value is
    /// announced back, whereas SQL Server adopts the requested size.
    /// </summary>
    const int PacketSize = 4096;
    /// <summary>
    /// One collation serves every database and text column, where SQL Server reports each one's
    /// own.
    /// </summary>
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // Latin1, case-insensitive
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string postgres;
    NpgsqlConnection db;
    uint tdsVersion = 0x74000004;
    byte packetId;
    MemoryStream response = new MemoryStream();
    BinaryWriter w;

    public TdsSession(TcpClient client, string postgres)
    {
        this.client = client;
        this.postgres = postgres;
        stream = client.GetStream();
        w = new BinaryWriter(response, Encoding.Unicode);
    }

    bool V72 => tdsVersion >= 0x72090002;

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, data) = ReadMessage();
                Handle(type, data);
                Flush();
            }
        }
        catch (Exception e) when (e is IOException || e is EndOfStreamException || e is SocketException) { }
        finally
        {
            db?.Dispose();
            client.Dispose();
        }
    }

    (byte, byte[]) ReadMessage()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        byte type;
        while (true)
        {
            ReadExactly(header);
            type = header[0];
            var payload = new byte[((header[2] << 8) | header[3]) - 8];
            ReadExactly(payload);
            message.Write(payload);
            if ((header[1] & 0x01) != 0) return (type, message.ToArray());
        }
    }

    void ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0) throw new EndOfStreamException();
            read += n;
        }
    }

    void Flush()
    {
        var data = response.ToArray();
        response.SetLength(0);
        int offset = 0;
        do
        {
            int size = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + size == data.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, packetId++, 0 });
            stream.Write(data, offset, size);
            offset += size;
        } while (offset < data.Length);
    }

    void Handle(byte type, byte[] data)
    {
        switch (type)
        {
            case 0x12: PreLogin(); break;
            case 0x10: Login(data); break;
            case 0x01: Batch(data); break;
            case 0x03: Rpc(data); break;
            // Requests run to the end before the next message is read, so an attention only gets
            // its acknowledgement here and cancels nothing, unlike in SQL Server.
            case 0x06: Done(0xFD, 0x0020, 0, 0); break;
            default:
                Error("TDS message type " + type + " is not supported by the SQL Server stand-in.");
                Done(0xFD, 0x0002, 0, 0);
                break;
        }
    }

    void PreLogin()
    {
        // VERSION, ENCRYPTION (2 = not supported), INSTOPT, MARS; then their data.
        byte[] options = { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF };
        w.Write(options);
        w.Write(new byte[] { 16, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00 });
    }

    static string Field(byte[] data, int at)
    {
        int offset = BitConverter.ToUInt16(data, at), chars = BitConverter.ToUInt16(data, at + 2);
        return Encoding.Unicode.GetString(data, offset, chars * 2);
    }

    void Login(byte[] data)
    {
        tdsVersion = BitConverter.ToUInt32(data, 4);
        string user = Field(data, 40), database = Field(data, 68);
        int offset = BitConverter.ToUInt16(data, 44), length = BitConverter.ToUInt16(data, 46) * 2;
        var password = new byte[length];
        for (int i = 0; i < length; i++)
        {
            int b = data[offset + i] ^ 0xA5;
            password[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
        }
        var builder = new NpgsqlConnectionStringBuilder(postgres)
        {
            Username = user,
            Password = Encoding.Unicode.GetString(password),
            Database = database,
            Pooling = false
        };
        try
        {
            db = new NpgsqlConnection(builder.ConnectionString);
            db.Open();
        }
        catch (Exception e)
        {
            Error("Login failed for user '" + user + "'. " + e.Message, 18456, 14);
            Done(0xFD, 0x0002, 0, 0);
            return;
        }
        EnvChange(1, database, "master");
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + 1 + Collation.Length + 1));
        w.Write((byte)7);
        w.Write((byte)Collation.Length);
        w.Write(Collation);
        w.Write((byte)0);
        EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
        const string program = "Microsoft SQL Server";
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
        w.Write((byte)1);
        // The client's own TDS version is acknowledged as given, while SQL Server answers with the
        // version it chooses.
        w.Write(new[] { (byte)(tdsVersion >> 24), (byte)(tdsVersion >> 16), (byte)(tdsVersion >> 8), (byte)tdsVersion });
        BVarChar(program);
        w.Write(new byte[] { 16, 0, 0x07, 0xD0 });
        Done(0xFD, 0, 0, 0);
    }

    void EnvChange(byte type, string value, string old)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + 1 + value.Length * 2 + 1 + old.Length * 2));
        w.Write(type);
        BVarChar(value);
        BVarChar(old);
    }

    void BVarChar(string s)
    {
        w.Write((byte)s.Length);
        w.Write(Encoding.Unicode.GetBytes(s));
    }

    void UsVarChar(string s)
    {
        w.Write((ushort)s.Length);
        w.Write(Encoding.Unicode.GetBytes(s));
    }

    void Done(byte token, ushort status, ushort command, long count)
    {
        w.Write(token);
        w.Write(status);
        w.Write(command);
        if (V72) w.Write(count); else w.Write((int)count);
    }

    void Error(string message, int number = 50000, byte severity = 16)
    {
        var body = new MemoryStream();
        var bw = new BinaryWriter(body);
        bw.Write(number);
        bw.Write((byte)1);
        bw.Write(severity);
        bw.Write((ushort)message.Length);
        bw.Write(Encoding.Unicode.GetBytes(message));
        bw.Write((byte)0);
        bw.Write((byte)0);
        if (V72) bw.Write(1); else bw.Write((ushort)1);
        w.Write((byte)0xAA);
        w.Write((ushort)body.Length);
        w.Write(body.ToArray());
    }

    int SkipHeaders(byte[] data) => V72 ? BitConverter.ToInt32(data, 0) : 0;

    void Batch(byte[] data)
    {
        int start = SkipHeaders(data);
        string sql = Encoding.Unicode.GetString(data, start, data.Length - start);
        try
        {
            using var cmd = new NpgsqlCommand(Translator.Translate(sql, null), db);
            var results = Execute(cmd, out int affected);
            foreach (var result in results) WriteResult(result, 0xFD);
            Done(0xFD, (ushort)(affected >= 0 && results.Count == 0 ? 0x0010 : 0), 0, Math.Max(affected, 0));
        }
        catch (PostgresException e)
        {
            Error(e.MessageText);
            Done(0xFD, 0x0002, 0, 0);
        }
    }

    void Rpc(byte[] data)
    {
        var r = new BinaryReader(new MemoryStream(data), Encoding.Unicode);
        r.BaseStream.Position = SkipHeaders(data);
        int nameLength = r.ReadUInt16();
        string procedure = null;
        if (nameLength == 0xFFFF)
        {
            int id = r.ReadUInt16();
            // Only procedure id 10, sp_executesql, is accepted; SQL Server also takes the other
            // numbered system procedures.
            if (id != 10) throw new NotSupportedException("RPC procedure id " + id);
        }
        else procedure = Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
        r.ReadUInt16();
        var parameters = new List<(string Name, bool Output, object Value)>();
        while (r.BaseStream.Position < data.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            bool output = (r.ReadByte() & 0x01) != 0;
            parameters.Add((name, output, ReadValue(r)));
        }
        using var tx = db.BeginTransaction();
        try
        {
            var cmd = new NpgsqlCommand { Connection = db, Transaction = tx };
            if (procedure == null)
            {
                // sp_executesql: @stmt, @params, then the statement's parameters by name.
                var names = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                for (int i = 2; i < parameters.Count; i++)
                {
                    names[parameters[i].Name.TrimStart('@')] = i - 1;
                    cmd.Parameters.Add(Parameter(parameters[i].Value));
                }
                cmd.CommandText = Translator.Translate((string)parameters[0].Value, names);
            }
            else
            {
                var call = new StringBuilder("select * from " + Translator.ProcedureName(procedure) + "(");
                foreach (var p in parameters.Where(p => !p.Output))
                {
                    cmd.Parameters.Add(Parameter(p.Value));
                    call.Append(cmd.Parameters.Count == 1 ? "" : ", ")
                        .Append('"').Append(p.Name.TrimStart('@').ToLowerInvariant()).Append("\" => $").Append(cmd.Parameters.Count);
                }
                cmd.CommandText = call.Append(')').ToString();
            }
            var results = Execute(cmd, out int affected);
            tx.Commit();
            long rows = 0;
            foreach (var result in results)
            {
                WriteResult(result, 0xFF);
                rows += result.Rows.Count;
            }
            // The return status is always zero, whereas SQL Server sends the procedure's RETURN
            // value.
            w.Write((byte)0x79);
            w.Write(0);
            var first = results.Count > 0 && results[0].Rows.Count > 0 ? results[0] : null;
            for (int i = 0; i < parameters.Count; i++)
            {
                if (!parameters[i].Output) continue;
                // Output values are taken from the first row of the first result set, matching
                // column names to parameter names without the @; SQL Server returns the values the
                // procedure assigned, and here a parameter with no such column comes back as a
                // NULL nvarchar.
                int column = first == null ? -1 : first.Names.FindIndex(n => n.Equals(parameters[i].Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                var value = column < 0 ? null : first.Rows[0][column];
                var kind = column < 0 ? Column.Of(typeof(string), new List<object[]>(), 0) : first.Columns[column];
                w.Write((byte)0xAC);
                w.Write((ushort)i);
                BVarChar(parameters[i].Name);
                w.Write((byte)0x01);
                if (V72) w.Write(0); else w.Write((ushort)0);
                w.Write((ushort)0x0001);
                kind.WriteType(w);
                kind.WriteValue(w, value);
            }
            Done(0xFE, 0x0010, 0, procedure == null && results.Count == 0 ? Math.Max(affected, 0) : rows);
        }
        catch (PostgresException e)
        {
            tx.Rollback();
            Error(e.MessageText);
            Done(0xFE, 0x0002, 0, 0);
        }
    }

    static NpgsqlParameter Parameter(object value)
    {
        // Values go as untyped text, so PostgreSQL converts them as T-SQL would convert a literal.
        if (value is byte[]) return new NpgsqlParameter { Value = value, NpgsqlDbType = NpgsqlDbType.Bytea };
        string text = value switch
        {
            null => null,
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff"),
            bool b => b ? "1" : "0",
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
        return new NpgsqlParameter { Value = (object)text ?? DBNull.Value, NpgsqlDbType = NpgsqlDbType.Unknown };
    }

    sealed class Result
    {
        public List<string> Names = new();
        public List<Column> Columns = new();
        public List<object[]> Rows = new();
    }

    /// <summary>
    /// Runs the command and reads every result set; a result of refcursors is replaced by the
    /// rows of each cursor, and a void function's result is dropped.
    /// </summary>
    List<Result> Execute(NpgsqlCommand cmd, out int affected)
    {
        var results = new List<Result>();
        var cursors = new List<string>();
        using (var reader = cmd.ExecuteReader())
        {
            do
            {
                if (reader.FieldCount == 0) continue;
                string typeName = reader.GetDataTypeName(0);
                if (reader.FieldCount == 1 && (typeName == "refcursor" || typeName == "void"))
                {
                    while (reader.Read()) if (typeName == "refcursor" && !reader.IsDBNull(0)) cursors.Add(reader.GetString(0));
                    continue;
                }
                results.Add(Read(reader));
            } while (reader.NextResult());
            affected = reader.RecordsAffected;
        }
        foreach (var cursor in cursors)
        {
            using var fetch = new NpgsqlCommand("fetch all from \"" + cursor.Replace("\"", "\"\"") + "\"", cmd.Connection, cmd.Transaction);
            using var reader = fetch.ExecuteReader();
            results.Add(Read(reader));
        }
        return results;
    }

    static Result Read(NpgsqlDataReader reader)
    {
        var result = new Result();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            for (int i = 0; i < row.Length; i++)
            {
                object value;
                try { value = reader.GetValue(i); }
                catch (InvalidCastException) { value = reader.GetProviderSpecificValue(i)?.ToString(); }
                row[i] = value is DBNull ? null : value;
            }
            result.Rows.Add(row);
        }
        for (int i = 0; i < reader.FieldCount; i++)
        {
            result.Names.Add(reader.GetName(i));
            result.Columns.Add(Column.Of(reader.GetFieldType(i), result.Rows, i));
        }
        return result;
    }

    void WriteResult(Result result, byte doneToken)
    {
        w.Write((byte)0x81);
        w.Write((ushort)result.Columns.Count);
        for (int i = 0; i < result.Columns.Count; i++)
        {
            // Every column is sent with user type 0 and flagged nullable, where SQL Server gives
            // each column's declared nullability.
            if (V72) w.Write(0); else w.Write((ushort)0);
            w.Write((ushort)0x0001);
            result.Columns[i].WriteType(w);
            BVarChar(result.Names[i]);
        }
        foreach (var row in result.Rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < row.Length; i++) result.Columns[i].WriteValue(w, row[i]);
        }
        Done(doneToken, 0x0011, 0xC1, result.Rows.Count);
    }

    /// <summary>Reads one RPC parameter: its TYPE_INFO, then its value.</summary>
    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F:
            {
                r.ReadByte();
                int length = r.ReadByte();
                if (length == 0) return null;
                var bytes = r.ReadBytes(length);
                return Fixed(type, bytes);
            }
            case 0x30: return (int)r.ReadByte();
            case 0x32: return r.ReadByte() != 0;
            case 0x34: return (int)r.ReadInt16();
            case 0x38: return r.ReadInt32();
            case 0x7F: return r.ReadInt64();
            case 0x3E: return r.ReadDouble();
            case 0x3D: return Fixed(0x6F, r.ReadBytes(8));
            case 0x6A: case 0x6C:
            {
                r.ReadByte();
                r.ReadByte();
                int scale = r.ReadByte(), length = r.ReadByte();
                if (length == 0) return null;
                bool positive = r.ReadByte() == 1;
                var magnitude = new BigInteger(r.ReadBytes(length - 1), isUnsigned: true);
                decimal value = (decimal)magnitude / (decimal)BigInteger.Pow(10, scale);
                return positive ? value : -value;
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
            {
                int max = r.ReadUInt16();
                bool text = type != 0xA5 && type != 0xAD;
                if (text) r.ReadBytes(5);
                byte[] bytes;
                if (max == 0xFFFF) bytes = ReadPlp(r);
                else
                {
                    int length = r.ReadUInt16();
                    bytes = length == 0xFFFF ? null : r.ReadBytes(length);
                }
                if (bytes == null || !text) return bytes;
                return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
            }
            case 0x28:
            {
                int length = r.ReadByte();
                if (length == 0) return null;
                var b = r.ReadBytes(3);
                return new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
            }
            case 0x2A:
            {
                int scale = r.ReadByte(), length = r.ReadByte();
                if (length == 0) return null;
                var b = r.ReadBytes(length);
                long time = 0;
                for (int i = length - 4; i >= 0; i--) time = (time << 8) | b[i];
                int days = b[length - 3] | (b[length - 2] << 8) | (b[length - 1] << 16);
                return new DateTime(1, 1, 1).AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale));
            }
            default:
                // Parameter types outside these cases throw, where SQL Server accepts every TDS
                // type.
                throw new NotSupportedException("TDS parameter type 0x" + type.ToString("X2"));
        }
    }

    static object Fixed(byte type, byte[] b)
    {
        switch (type)
        {
            case 0x26:
                return b.Length switch { 1 => (int)b[0], 2 => (int)BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
            case 0x68: return b[0] != 0;
            case 0x6D: return b.Length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case 0x6E:
                return b.Length == 4 ? BitConverter.ToInt32(b) / 10000m
                    : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
            default:
                if (b.Length == 4) return Epoch.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                return Epoch.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0));
        }
    }

    static byte[] ReadPlp(BinaryReader r)
    {
        if (r.ReadUInt64() == ulong.MaxValue) return null;
        var data = new MemoryStream();
        for (int chunk = r.ReadInt32(); chunk > 0; chunk = r.ReadInt32()) data.Write(r.ReadBytes(chunk));
        return data.ToArray();
    }

    /// <summary>A result column's TDS type, chosen from its .NET type and, for text and decimals, its values.</summary>
    sealed class Column
    {
        byte type, length, scale;
        bool plp;

        public static Column Of(Type clr, List<object[]> rows, int index)
        {
            var c = new Column();
            if (clr == typeof(int)) { c.type = 0x26; c.length = 4; }
            else if (clr == typeof(long)) { c.type = 0x26; c.length = 8; }
            else if (clr == typeof(short)) { c.type = 0x26; c.length = 2; }
            else if (clr == typeof(bool)) { c.type = 0x68; c.length = 1; }
            else if (clr == typeof(double) || clr == typeof(float)) { c.type = 0x6D; c.length = 8; }
            else if (clr == typeof(DateTime)) { c.type = 0x6F; c.length = 8; }
            else if (clr == typeof(decimal))
            {
                c.type = 0x6C;
                c.length = 17;
                foreach (var row in rows)
                    if (row[index] is decimal d) c.scale = Math.Max(c.scale, (byte)((decimal.GetBits(d)[3] >> 16) & 0xFF));
            }
            else if (clr == typeof(byte[])) { c.type = 0xA5; c.plp = true; }
            else
            {
                c.type = 0xE7;
                foreach (var row in rows)
                    if (row[index] != null && row[index].ToString().Length > 4000) c.plp = true;
            }
            return c;
        }

        public void WriteType(BinaryWriter w)
        {
            w.Write(type);
            if (type == 0xE7 || type == 0xA5)
            {
                // Text is announced as nvarchar(4000) or nvarchar(max) by the lengths of its
                // values, and binary always as varbinary(max), not by the declared sizes.
                w.Write((ushort)(plp ? 0xFFFF : 8000));
                if (type == 0xE7) w.Write(Collation);
                return;
            }
            w.Write(length);
            // Decimals always declare precision 38 and the largest scale found among the rows, not
            // the column's declared precision and scale.
            if (type == 0x6C) { w.Write((byte)38); w.Write(scale); }
        }

        public void WriteValue(BinaryWriter w, object value)
        {
            if (type == 0xE7 || type == 0xA5)
            {
                byte[] bytes = value == null ? null : value as byte[] ?? Encoding.Unicode.GetBytes(Text(value));
                if (!plp) { w.Write((ushort)(bytes == null ? 0xFFFF : bytes.Length)); }
                else if (bytes == null) { w.Write(ulong.MaxValue); return; }
                else
                {
                    w.Write((ulong)bytes.Length);
                    if (bytes.Length > 0) w.Write(bytes.Length);
                }
                if (bytes != null) w.Write(bytes);
                if (plp) w.Write(0);
                return;
            }
            if (value == null) { w.Write((byte)0); return; }
            w.Write(length);
            switch (type)
            {
                case 0x26:
                    long n = Convert.ToInt64(value);
                    if (length == 2) w.Write((short)n); else if (length == 4) w.Write((int)n); else w.Write(n);
                    break;
                case 0x68: w.Write((byte)((bool)value ? 1 : 0)); break;
                case 0x6D: w.Write(Convert.ToDouble(value)); break;
                case 0x6F:
                    var d = (DateTime)value;
                    w.Write((int)(d.Date - Epoch).TotalDays);
                    w.Write((uint)Math.Min(Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3), 25919999));
                    break;
                default:
                    var m = Math.Round((decimal)value, scale);
                    var unscaled = BigInteger.Abs(Unscaled(m, scale));
                    w.Write((byte)(m >= 0 ? 1 : 0));
                    var bytes = unscaled.ToByteArray(isUnsigned: true);
                    w.Write(bytes);
                    w.Write(new byte[16 - bytes.Length]);
                    break;
            }
        }

        static BigInteger Unscaled(decimal value, int scale)
        {
            int[] bits = decimal.GetBits(value);
            var mantissa = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
            int valueScale = (bits[3] >> 16) & 0xFF;
            return mantissa * BigInteger.Pow(10, scale - valueScale);
        }

        static string Text(object value) => value switch
        {
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
    }
}
