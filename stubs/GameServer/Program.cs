// Stand-in for the game server: command line (--port N, --account id:password repeated, --shutdown HH:mm-HH:mm).
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5055;
            Dictionary<string, string> accounts = new Dictionary<string, string>();
            string shutdown = null;
            Server server;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException("missing value after " + args[i]);
                    switch (args[i++])
                    {
                        case "--port":
                            port = int.Parse(value);
                            break;
                        case "--account":
                            int colon = value.IndexOf(':');
                            if (colon <= 0)
                                throw new ArgumentException("--account takes id:password");
                            accounts[value.Substring(0, colon)] = value.Substring(colon + 1);
                            break;
                        case "--shutdown":
                            shutdown = value;
                            break;
                        default:
                            throw new ArgumentException("unknown option " + args[i - 1]);
                    }
                }
                server = new Server(port, accounts, shutdown);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: GameServer [--port N] [--account id:password]... [--shutdown HH:mm-HH:mm]");
                return 2;
            }
            server.Start();
            Console.WriteLine("Game server on http://127.0.0.1:" + port + "/api/ (guest id \"" + Server.GuestId + "\")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
