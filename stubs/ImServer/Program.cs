// The IM server stand-in (Server.cs) as a program: dotnet run --project stubs/ImServer -- <port>
// (no port: a free one). It serves 127.0.0.1 until the process ends.
using System;
using System.Threading;
using ImServer;

using Server server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
Console.WriteLine($"IM server on 127.0.0.1:{server.Port}");
Thread.Sleep(Timeout.Infinite);
