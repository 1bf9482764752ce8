// Stand-in for the network label printer: dotnet run --project stubs/PrinterStandIn -- PORT FILE
// It listens on 127.0.0.1:PORT and serves one connection at a time. A status query (ESC v,
// 1B 76) is the last thing a client sends before it waits; once every byte before it has been
// read, it is answered with one 0 byte (ready). Each connection's bytes, less its status queries,
// are appended to FILE.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace PrinterStandIn
{
    public static class Printer
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: PrinterStandIn PORT FILE");
                return 2;
            }
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("printer stand-in on 127.0.0.1:" + args[0] + ", writing to " + args[1]);
            Serve(listener, args[1]);
            return 0;
        }

        /// <summary>
        /// Serves connections until the listener is stopped.
        /// </summary>
        public static void Serve(TcpListener listener, string file)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Receive(client, file);
                }
                catch (IOException)
                {
                    // 切断された接続は次の接続を妨げない
                }
            }
        }

        static void Receive(TcpClient client, string file)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (var output = new FileStream(file, FileMode.Append))
            {
                var pending = new MemoryStream();
                byte[] buffer = new byte[65536];
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Write(buffer, 0, n);
                    byte[] data = pending.GetBuffer();
                    int length = (int)pending.Length;
                    if (length >= 2 && data[length - 2] == 0x1B && data[length - 1] == 0x76 && !stream.DataAvailable)
                    {
                        output.Write(data, 0, length - 2);
                        output.Flush();
                        pending.SetLength(0);
                        stream.WriteByte(0);
                    }
                }
                pending.WriteTo(output);
            }
        }
    }
}
