// Stand-in for SQL Server. It is not a database: it listens on a loopback port, answers the TDS
// pre-login (no encryption) and login of System.Data.SqlClient with any user and password, prints
// each SQL batch it receives and answers it as done. Start it with SqlServer.exe <port>, or
// in-process with TdsServer.Start(port, output).
namespace WellaNor.Stubs.SqlServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public sealed class TdsServer : IDisposable
    {
        private const byte PreLogin = 0x12;
        private const byte Login7 = 0x10;
        private const byte SqlBatch = 0x01;
        private const byte TabularResult = 0x04;

        private readonly TcpListener listener;
        private readonly TextWriter output;

        private TdsServer(int port, TextWriter output)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.output = output;
        }

        /// <summary>
        /// Starts the stand-in on 127.0.0.1:port; each SQL batch received is written to output.
        /// </summary>
        public static TdsServer Start(int port, TextWriter output)
        {
            var server = new TdsServer(port, output);
            server.listener.Start();
            new Thread(server.Accept) { IsBackground = true }.Start();
            return server;
        }

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            using (Start(port, Console.Out))
            {
                Console.WriteLine("Stand-in SQL Server listening on 127.0.0.1," + port + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }

            return 0;
        }

        public void Dispose()
        {
            this.listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = this.listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                new Thread(() => this.Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                uint tdsVersion = 0x74000004;
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        switch (type)
                        {
                            case PreLogin:
                                WriteMessage(stream, PreLoginResponse());
                                break;
                            case Login7:
                                tdsVersion = BitConverter.ToUInt32(message, 4);
                                WriteMessage(stream, LoginResponse(tdsVersion));
                                break;
                            case SqlBatch:
                                // From TDS 7.2 on a batch starts with ALL_HEADERS, whose first 4 bytes are its length.
                                int start = tdsVersion >= 0x72090002 ? BitConverter.ToInt32(message, 0) : 0;
                                lock (this.output)
                                {
                                    this.output.WriteLine(Encoding.Unicode.GetString(message, start, message.Length - start));
                                    this.output.Flush();
                                }

                                WriteMessage(stream, Done(tdsVersion));
                                break;
                            default:
                                // Any other message, such as an RPC request or an attention, gets
                                // only a bare DONE with status 0 here. SQL Server runs an RPC and
                                // returns its results, and it acknowledges an attention by setting
                                // the attention bit in DONE.
                                WriteMessage(stream, Done(tdsVersion));
                                break;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Reads the packets of one message up to the one marked end of message; null at the end of the stream.
        /// </summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            var message = new List<byte>();
            var header = new byte[8];
            type = 0;
            do
            {
                if (!ReadExactly(stream, header))
                {
                    return null;
                }

                type = header[0];
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(stream, body))
                {
                    return null;
                }

                message.AddRange(body);
            }
            while ((header[1] & 0x01) == 0);

            return message.ToArray();
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            for (int read = 0, count; read < buffer.Length; read += count)
            {
                if ((count = stream.Read(buffer, read, buffer.Length - read)) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        private static void WriteMessage(Stream stream, byte[] body)
        {
            // The whole response goes out as one packet with packet ID 1, whatever packet size was
            // agreed at login. SQL Server splits longer responses into packets of that size.
            int length = body.Length + 8;
            var packet = new byte[length];
            packet[0] = TabularResult;
            packet[1] = 0x01;
            packet[2] = (byte)(length >> 8);
            packet[3] = (byte)length;
            packet[6] = 1;
            Array.Copy(body, 0, packet, 8, body.Length);
            stream.Write(packet, 0, packet.Length);
        }

        /// <summary>
        /// Pre-login answer: version 15.0, encryption not supported, no instance, no MARS.
        /// </summary>
        private static byte[] PreLoginResponse()
        {
            byte[][] options = { new byte[] { 15, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[] { 0x00 } };
            byte[] tokens = { 0x00, 0x01, 0x02, 0x04 };
            var response = new List<byte>();
            int offset = (options.Length * 5) + 1;
            for (int i = 0; i < options.Length; i++)
            {
                response.AddRange(new[] { tokens[i], (byte)(offset >> 8), (byte)offset, (byte)0, (byte)options[i].Length });
                offset += options[i].Length;
            }

            response.Add(0xFF);
            foreach (byte[] option in options)
            {
                response.AddRange(option);
            }

            return response.ToArray();
        }

        /// <summary>
        /// Login answer: the database changed to master, the login acknowledged in the client's TDS version, done.
        /// </summary>
        private static byte[] LoginResponse(uint tdsVersion)
        {
            var response = new List<byte>();
            // Only the database change is sent. SQL Server also reports other settings at login,
            // such as the packet size and collation.
            byte[] database = EnvChange(1, "master", "master");
            response.Add(0xE3);
            response.AddRange(BitConverter.GetBytes((ushort)database.Length));
            response.AddRange(database);

            byte[] name = Encoding.Unicode.GetBytes("Stand-in SQL Server");
            var loginAck = new List<byte> { 0x01 };
            loginAck.AddRange(new[] { (byte)(tdsVersion >> 24), (byte)(tdsVersion >> 16), (byte)(tdsVersion >> 8), (byte)tdsVersion });
            loginAck.Add((byte)(name.Length / 2));
            loginAck.AddRange(name);
            loginAck.AddRange(new byte[] { 15, 0, 0, 0 });
            response.Add(0xAD);
            response.AddRange(BitConverter.GetBytes((ushort)loginAck.Count));
            response.AddRange(loginAck);
            response.AddRange(Done(tdsVersion));
            return response.ToArray();
        }

        private static byte[] EnvChange(byte type, string newValue, string oldValue)
        {
            var change = new List<byte> { type, (byte)newValue.Length };
            change.AddRange(Encoding.Unicode.GetBytes(newValue));
            change.Add((byte)oldValue.Length);
            change.AddRange(Encoding.Unicode.GetBytes(oldValue));
            return change.ToArray();
        }

        /// <summary>
        /// DONE token: final, no error, no row count (8 bytes of it from TDS 7.2 on, else 4).
        /// </summary>
        private static byte[] Done(uint tdsVersion)
        {
            var done = new List<byte> { 0xFD, 0, 0, 0, 0 };
            done.AddRange(new byte[tdsVersion >= 0x72090002 ? 8 : 4]);
            return done.ToArray();
        }
    }
}
