/*
 * Runs a cloud storage emulator as a child process for as long as the object lives. The
 * constructor picks a free loopback port, finds the stubs folder by walking up from the test
 * binaries, and starts the emulator on that port with a fresh temp folder. It then blocks until
 * the port accepts connections. Dispose kills the process and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Cloud storage on 127.0.0.1 (a free port): the emulator that stubs/CloudStorage installs from npm (s3rver for
    /// Amazon S3, Azurite for Azure blobs), keeping its objects in a folder of its own in the temp folder.
    /// </summary>
    public sealed class CloudStorage : IDisposable
    {
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "swd-cloud-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly Process emulator;

        /// <summary>
        /// Starts the emulator: "s3rver" or "azurite-blob".
        /// </summary>
        public CloudStorage(string emulatorName)
        {
            // Binding to port 0 makes the system pick a free port, which is read back and then
            // released so the emulator can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one directory at a time until stubs/CloudStorage is found; the trailing
            // separator is trimmed so GetDirectoryName returns the parent rather than the same
            // folder.
            while (!Directory.Exists(Path.Combine(root, "stubs", "CloudStorage")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string program = Path.Combine(root, "stubs", "CloudStorage", "node_modules", ".bin", emulatorName);
            string arguments = emulatorName == "s3rver"
                ? "-d \"" + folder + "\" -a 127.0.0.1 -p " + Port
                : "--blobHost 127.0.0.1 --blobPort " + Port + " -l \"" + folder + "\" --skipApiVersionCheck --loose --silent";
            emulator = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Both streams are redirected and read asynchronously with empty handlers, so the
            // emulator's output is drained and never fills a pipe.
            emulator.OutputDataReceived += (sender, e) => { };
            emulator.ErrorDataReceived += (sender, e) => { };
            emulator.BeginOutputReadLine();
            emulator.BeginErrorReadLine();
            // Polls up to 200 times, 100 ms apart (about 20 seconds), and returns as soon as a
            // connection succeeds.
            for (int wait = 0; wait < 200; wait++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException(emulatorName + " did not start on port " + Port);
        }

        public int Port { get; }

        public void Dispose()
        {
            // Kill throws InvalidOperationException if the process has already exited; ignoring it
            // lets the folder still be deleted.
            try { emulator.Kill(); emulator.WaitForExit(5000); } catch (InvalidOperationException) { }
            Directory.Delete(folder, true);
        }
    }
}
