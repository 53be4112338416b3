using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace CS.Codes.Net
{
    /// <summary>
    /// The connection to the game's server, at GAME_SERVER_HOST (default 127.0.0.1) and
    /// GAME_SERVER_PORT (default 7000), opened by the first Send. A frame is head_1 (short),
    /// head_2 (short), the body's length (int), all big-endian, then the body. Frames read back
    /// are handed to the NetHandle on the reader thread.
    /// </summary>
    public class NetClient
    {
        NetHandle handle;
        NetworkStream stream;

        public NetClient(NetHandle handle)
        {
            this.handle = handle;
        }

        public void Send(Package p)
        {
            if (stream == null)
            {
                string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";
                int port = int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "7000");
                stream = new TcpClient(host, port).GetStream();
                Thread reader = new Thread(Read);
                reader.IsBackground = true;
                reader.Start();
            }
            byte[] data = p.data ?? new byte[0];
            byte[] frame = new byte[8 + data.Length];
            BinaryPrimitives.WriteInt16BigEndian(frame.AsSpan(0), p.head_1);
            BinaryPrimitives.WriteInt16BigEndian(frame.AsSpan(2), p.head_2);
            BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(4), data.Length);
            data.CopyTo(frame, 8);
            stream.Write(frame, 0, frame.Length);
        }

        void Read()
        {
            byte[] head = new byte[8];
            try
            {
                while (true)
                {
                    stream.ReadExactly(head);
                    Package p = new Package(BinaryPrimitives.ReadInt16BigEndian(head), BinaryPrimitives.ReadInt16BigEndian(head.AsSpan(2)));
                    p.data = new byte[BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(4))];
                    stream.ReadExactly(p.data);
                    handle.Handle(p);
                }
            }
            catch (IOException)
            {
                // The server closed the connection.
            }
        }
    }
}
