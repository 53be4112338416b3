// Stand-in for the game's server, which cannot be had. It answers every frame (head_1 short,
// head_2 short, body length int, all big-endian, then the body) with a frame of the same heads
// and the same body; it does no account checks. Run: GameServer [port] (or GAME_SERVER_PORT,
// default 7000); it listens on 127.0.0.1 until killed.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

public static class GameServer
{
    /// <summary>Listens on 127.0.0.1:port (0 picks a free port, see LocalEndpoint); Stop ends it.</summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        _ = Accept(listener);
        return listener;
    }

    // A stopped listener or a closed connection ends its task with an exception nobody awaits.
    static async Task Accept(TcpListener listener)
    {
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Serve(client);
        }
    }

    static async Task Serve(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            byte[] head = new byte[8];
            while (true)
            {
                await stream.ReadExactlyAsync(head);
                byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(4))];
                await stream.ReadExactlyAsync(body);
                await stream.WriteAsync(head);
                await stream.WriteAsync(body);
            }
        }
    }

    static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "7000");
        Start(port);
        Console.WriteLine("GameServer listening on 127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }
}
