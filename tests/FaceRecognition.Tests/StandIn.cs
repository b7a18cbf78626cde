using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FaceRecognition.Tests
{
    /// <summary>Starts a stand-in program of stubs/ under mono for the tests, once per run.</summary>
    internal static class StandIn
    {
        private static readonly Dictionary<string, Process> running = new Dictionary<string, Process>();

        internal static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "FaceRecognition.sln")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                }
                return dir;
            }
        }

        /// <summary>Starts stubs/name/bin/Debug/net48/name.exe with args and waits for its port.</summary>
        internal static void Start(string name, string args, string host, int port)
        {
            lock (running)
            {
                Process current;
                if (running.TryGetValue(name + args, out current) && !current.HasExited)
                {
                    return;
                }
                foreach (var old in running)
                {
                    if (old.Key.StartsWith(name, StringComparison.Ordinal) && !old.Value.HasExited)
                    {
                        old.Value.Kill();
                        old.Value.WaitForExit();
                    }
                }
                string exe = Path.Combine(Root, "stubs", name, "bin", "Debug", "net48", name + ".exe");
                var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Path.GetDirectoryName(exe) };
                Process process = Process.Start(info);
                process.OutputDataReceived += (s, e) => { };
                process.BeginOutputReadLine();
                running[name + args] = process;
                // xunit runs the tests in their own AppDomain, which is unloaded (no ProcessExit there) at the end
                EventHandler stop = (s, e) => { try { process.Kill(); } catch { } };
                AppDomain.CurrentDomain.ProcessExit += stop;
                AppDomain.CurrentDomain.DomainUnload += stop;
                for (int i = 0; i < 100; i++)
                {
                    try
                    {
                        using (new TcpClient(host, port))
                        {
                            return;
                        }
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }
                throw new InvalidOperationException(name + " did not start on " + host + ":" + port);
            }
        }
    }
}
