// Stand-in for Microsoft SQL Server, for running and testing the Display.IDName dialog on machines
// that have none. It speaks the part of TDS (MS-TDS) that System.Data.SqlClient sends for
// SqlConnection.Open and SqlDataAdapter.Fill, and runs each SQL batch for real on an SQLite file
// through Mono.Data.Sqlite.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace Stubs
{
    /// <summary>
    /// Accepts any login without checking its user or password, unlike SQL Server. It runs each
    /// batch as SQLite SQL, so T-SQL that SQLite does not know fails here even though SQL Server
    /// would run it.
    /// </summary>
    public class SqlServerStub
    {
        private TcpListener listener;
        private string strDb;

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Args: port (0 = any free port), SQLite file, and optionally a .sql script run on it first.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length > 2) RunScript(args[1], File.ReadAllText(args[2]));
            SqlServerStub stub = Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + stub.Port + " over " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
        public static void RunScript(string dbFile, string sql)
        {
            using (SqliteConnection sqlConn = new SqliteConnection("Data Source=" + dbFile))
            {
                sqlConn.Open();
                new SqliteCommand(sql, sqlConn).ExecuteNonQuery();
            }
        }
        public static SqlServerStub Start(int port, string dbFile)
        {
            SqlServerStub stub = new SqlServerStub();
            stub.strDb = dbFile;
            stub.listener = new TcpListener(IPAddress.Loopback, port);
            stub.listener.Start();
            Thread thr = new Thread(stub.AcceptLoop);
            thr.IsBackground = true;
            thr.Start();
            return stub;
        }
        public void Stop()
        {
            listener.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Thread thr = new Thread(() => Serve(client));
                    thr.IsBackground = true;
                    thr.Start();
                }
            }
            catch (Exception) { }
        }
        private void Serve(TcpClient client)
        {
            int packetSize = 4096;
            try
            {
                using (client)
                {
                    NetworkStream ns = client.GetStream();
                    byte type;
                    byte[] msg;
                    while ((msg = ReadMessage(ns, out type)) != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        BinaryWriter bw = new BinaryWriter(ms);
                        if (type == 0x12)
                        {
                            // PRELOGIN: VERSION and ENCRYPTION (2 = not supported, so no TLS).
                            bw.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2 });
                        }
                        else if (type == 0x10)
                        {
                            // LOGIN7: take the client's packet size, then ENVCHANGE, LOGINACK and DONE.
                            string strOld = packetSize.ToString();
                            packetSize = BitConverter.ToInt32(msg, 8);
                            MemoryStream tok = new MemoryStream();
                            BinaryWriter tw = new BinaryWriter(tok);
                            tw.Write((byte)4);
                            WriteBVarChar(tw, packetSize.ToString());
                            WriteBVarChar(tw, strOld);
                            WriteToken(bw, 0xE3, tok);
                            tok = new MemoryStream();
                            tw = new BinaryWriter(tok);
                            tw.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                            WriteBVarChar(tw, "SqlServerStub");
                            tw.Write(new byte[] { 15, 0, 0x07, 0xD0 });
                            WriteToken(bw, 0xAD, tok);
                            WriteDone(bw, 0, 0, 0);
                        }
                        else if (type == 0x01)
                        {
                            // SQL batch: ALL_HEADERS, whose first DWORD is its own length, then UTF-16 text.
                            int skip = BitConverter.ToInt32(msg, 0);
                            RunBatch(bw, Encoding.Unicode.GetString(msg, skip, msg.Length - skip));
                        }
                        // Any other message type, such as an RPC call or an attention, gets an
                        // empty reply here, where SQL Server would act on it.
                        SendMessage(ns, ms.ToArray(), packetSize);
                    }
                }
            }
            catch (IOException) { }
        }
        private void RunBatch(BinaryWriter bw, string sql)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter rw = new BinaryWriter(ms);
            long rows = 0;
            try
            {
                // Each batch opens a fresh SQLite connection, so nothing such as a temp table or
                // an open transaction lasts past one batch, unlike in a SQL Server session.
                using (SqliteConnection sqlConn = new SqliteConnection("Data Source=" + strDb))
                {
                    sqlConn.Open();
                    // Only the first result set of the batch is sent, where SQL Server sends one
                    // for each statement that returns rows.
                    SqliteDataReader dr = new SqliteCommand(sql, sqlConn).ExecuteReader();
                    int n = dr.FieldCount;
                    bool[] isInt = new bool[n];
                    // COLMETADATA: integers as INTN(8), the rest as NVARCHAR(4000), all nullable.
                    rw.Write((byte)0x81);
                    rw.Write((ushort)n);
                    for (int i = 0; i < n; i++)
                    {
                        TypeCode tc = Type.GetTypeCode(dr.GetFieldType(i));
                        isInt[i] = tc >= TypeCode.SByte && tc <= TypeCode.Int64;
                        rw.Write(0);
                        rw.Write((ushort)1);
                        if (isInt[i]) rw.Write(new byte[] { 0x26, 8 });
                        else rw.Write(new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0, 0x34 });
                        WriteBVarChar(rw, dr.GetName(i));
                    }
                    while (dr.Read())
                    {
                        rw.Write((byte)0xD1);
                        for (int i = 0; i < n; i++)
                        {
                            bool isNull = dr.IsDBNull(i);
                            if (isInt[i] && isNull) rw.Write((byte)0);
                            else if (isInt[i])
                            {
                                rw.Write((byte)8);
                                rw.Write(Convert.ToInt64(dr.GetValue(i)));
                            }
                            else if (isNull) rw.Write((ushort)0xFFFF);
                            else
                            {
                                byte[] b = Encoding.Unicode.GetBytes(Convert.ToString(dr.GetValue(i)));
                                rw.Write((ushort)b.Length);
                                rw.Write(b);
                            }
                        }
                        rows++;
                    }
                    dr.Close();
                }
            }
            catch (SqliteException ex)
            {
                // ERROR: number, state, class 16, message, server name, procedure name, line number.
                MemoryStream tok = new MemoryStream();
                BinaryWriter tw = new BinaryWriter(tok);
                // Every SQLite failure becomes error 50000 with class 16, while SQL Server gives
                // each error its own number and severity.
                tw.Write(50000);
                tw.Write(new byte[] { 1, 16 });
                tw.Write((ushort)ex.Message.Length);
                tw.Write(Encoding.Unicode.GetBytes(ex.Message));
                WriteBVarChar(tw, "SqlServerStub");
                WriteBVarChar(tw, "");
                tw.Write(1);
                WriteToken(bw, 0xAA, tok);
                WriteDone(bw, 0x0002, 0, 0);
                return;
            }
            bw.Write(ms.ToArray());
            // DONE_COUNT for a SELECT (0xC1).
            WriteDone(bw, 0x0010, 0xC1, rows);
        }

        private static void WriteBVarChar(BinaryWriter bw, string s)
        {
            bw.Write((byte)s.Length);
            bw.Write(Encoding.Unicode.GetBytes(s));
        }
        private static void WriteToken(BinaryWriter bw, byte token, MemoryStream body)
        {
            bw.Write(token);
            bw.Write((ushort)body.Length);
            bw.Write(body.ToArray());
        }
        private static void WriteDone(BinaryWriter bw, ushort status, ushort curCmd, long rows)
        {
            bw.Write((byte)0xFD);
            bw.Write(status);
            bw.Write(curCmd);
            bw.Write(rows);
        }

        /// <summary>
        /// Reads the packets of one message up to the one whose status has EOM (bit 0); the other
        /// status bits, such as reset-connection, are ignored. Returns null when the client closes.
        /// </summary>
        private static byte[] ReadMessage(Stream s, out byte type)
        {
            MemoryStream ms = new MemoryStream();
            byte[] head = new byte[8];
            type = 0;
            do
            {
                if (!ReadFull(s, head, 8)) return null;
                type = head[0];
                byte[] data = new byte[(head[2] << 8 | head[3]) - 8];
                if (!ReadFull(s, data, data.Length)) return null;
                ms.Write(data, 0, data.Length);
            } while ((head[1] & 1) == 0);
            return ms.ToArray();
        }
        private static bool ReadFull(Stream s, byte[] buf, int count)
        {
            for (int got = 0, n; got < count; got += n)
                if ((n = s.Read(buf, got, count - got)) <= 0) return false;
            return true;
        }
        /// <summary>
        /// Sends a response (type 4) in packets no longer than the negotiated packet size.
        /// </summary>
        private static void SendMessage(Stream s, byte[] msg, int packetSize)
        {
            byte id = 1;
            int pos = 0;
            do
            {
                int len = Math.Min(packetSize - 8, msg.Length - pos);
                bool last = pos + len == msg.Length;
                byte[] packet = new byte[len + 8];
                packet[0] = 4;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((len + 8) >> 8);
                packet[3] = (byte)(len + 8);
                packet[6] = id++;
                Buffer.BlockCopy(msg, pos, packet, 8, len);
                s.Write(packet, 0, packet.Length);
                pos += len;
            } while (pos < msg.Length);
        }
    }
}
