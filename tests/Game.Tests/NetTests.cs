/*
 * Checks the client's networking against a local server and its frame dispatcher. The first test
 * points the client at the server through environment variables, sends a login, and waits for the
 * reply to show up in captured console output. The second test feeds packages straight to a
 * NetHandle. Dispose restores the console that the first test redirects.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CS.Codes.Manager;
using CS.Codes.Message;
using CS.Codes.Net;
using Xunit;

namespace Game.Tests
{
    public class NetTests : GameTest
    {
        /// <summary>
        /// The real console writer, which Dispose puts back after a test redirects output.
        /// </summary>
        readonly TextWriter console = Console.Out;

        public override void Dispose()
        {
            Console.SetOut(console);
            base.Dispose();
        }

        [Fact]
        public void LoginRequestBringsBackAReplyTheAuthProcessAccepts()
        {
            // Port 0 lets the OS pick a free port, which is then read back from LocalEndpoint.
            TcpListener server = GameServer.Start(0);
            try
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", ((IPEndPoint)server.LocalEndpoint).Port.ToString());
                StringWriter log = new StringWriter();
                // Synchronized because the reader thread writes the log while the test thread
                // reads it.
                Console.SetOut(TextWriter.Synchronized(log));

                NetManager.GetInstance();
                AuthProcess.GetInstance().ReqAuthLogin("u", "p");

                // The reply is handled on the client's reader thread.
                Stopwatch clock = Stopwatch.StartNew();
                while (!log.ToString().Contains("AUTH_LOGIN") && clock.ElapsedMilliseconds < 5000) Thread.Sleep(10);
                Assert.Contains("AUTH_LOGIN", log.ToString());
            }
            finally
            {
                // The variables are cleared so that later tests do not aim the client at this
                // stopped server.
                server.Stop();
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
                Environment.SetEnvironmentVariable("GAME_SERVER_HOST", null);
            }
        }

        [Fact]
        public void AFrameIsRefusedWithoutAProcessForItsHeads()
        {
            // The processes NetManager registers.
            NetHandle handle = new NetHandle();
            handle.listProcess.AddLast(new AuthProcess());
            handle.listProcess.AddLast(new RoleProcess());

            Assert.True(handle.Handle(new Package(2, RoleProcess.ENTER_ROLE)));
            // The same AUTH_LOGIN code under a first value of 9 is refused, so both values must
            // match a registered process.
            Assert.False(handle.Handle(new Package(9, AuthProcess.AUTH_LOGIN)));
            Assert.False(handle.Handle(new Package(1, 99)));
        }
    }
}
