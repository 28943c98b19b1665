using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace Game.Tests
{
    // One game server stand-in for the whole test process: NetworkManager reads GAME_SERVER_URL once, so the
    // address is set when the assembly loads and the server starts on first use.
    public static class GameServerFixture
    {
        public static readonly int Port = FreePort();
        static GameServer.Server server;

        public static GameServer.Server Server => server ?? Use(null);

        // A fresh server on the port (state cleared), with that shutdown window.
        public static GameServer.Server Use(string shutdown)
        {
            server?.Stop();
            server = new GameServer.Server(Port, new Dictionary<string, string> { { "alice", "secret" } }, shutdown);
            server.Start();
            return server;
        }

        [ModuleInitializer]
        internal static void SetUrl() => Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port);

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
