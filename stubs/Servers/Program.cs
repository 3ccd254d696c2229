// Stands in for the servers the app talks to: runs the online video service or the LAN media
// server on a loopback port until stopped.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Servers {
    public static class Program {
        public static int Main(string[] args) {
            Dictionary<string, string> options = new Dictionary<string, string> { { "--version", "6" } };
            for (int i = 1; i + 1 < args.Length; i += 2) {
                options[args[i]] = args[i + 1];
            }
            string mode = args.Length > 0 ? args[0] : "";
            LoopbackServer server = null;
            if (mode == "service" && options.ContainsKey("--port")) {
                server = new VideoServiceServer(int.Parse(options["--port"]), options.GetValueOrDefault("--data"));
            } else if (mode == "lan" && options.ContainsKey("--port") && options.ContainsKey("--folder")) {
                server = new MediaServer(int.Parse(options["--port"]), options["--folder"], int.Parse(options["--version"]));
            } else {
                Console.Error.WriteLine("usage: service --port PORT [--data FILE] | lan --port PORT --folder DIR [--version 6]");
                return 2;
            }
            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => {
                e.Cancel = true;
                stop.Set();
            };
            server.Start();
            Console.WriteLine("[{0}] listening on {1}/", mode, server.Address);
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
