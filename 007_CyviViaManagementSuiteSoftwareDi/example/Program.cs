// 007's example: what the software distribution console does with the business layer. It creates a package, a
// delivery method and a task with two targets, starts the task and reads its status, then exports the package to
// XML and imports it back under a new name, printing each result.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport;

/// <summary>
/// Prints the import's and export's progress messages, as the console's progress window shows them.
/// </summary>
class Progress : IPorterProcessCallback
{
    public void ReportProgress(string message)
    {
        Console.WriteLine("  " + message);
    }
}

static class Program
{
    static void Main()
    {
        // A new database of its own, unless SECURITY_CORE_DB names one.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SECURITY_CORE_DB")))
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", Path.Combine(Path.GetTempPath(), "swd-example-" + Guid.NewGuid().ToString("N") + ".db"));
        CyviViaDatabase core = DBCache.db;
        foreach (string name in new[] { "ALPHA", "BRAVO", "CHARLIE" })
            core.ExecuteInsert("Computer", new[] { "DeviceName", "DisplayName", "DeviceID", "Type" }, name, name, "{" + Guid.NewGuid().ToString().ToUpper() + "}", "Workstation");
        Console.WriteLine("Core database: " + core.ConnectionString);

        // The package's file, on a web share of the example's own (the core's package share stands in for it).
        string share = Path.Combine(Path.GetTempPath(), "swd-example-share");
        Directory.CreateDirectory(share);
        File.WriteAllBytes(Path.Combine(share, "npp.8.6.Installer.exe"), new byte[] { 0x4D, 0x5A, 0x90, 0x00 });
        string shareUrl = ServeFolder(share);

        IPackage package = PackageFactory.CreateExePackage("Notepad++ 8.6", "Text editor", shareUrl + "npp.8.6.Installer.exe");
        package.CommandLine = "/S";
        Console.WriteLine("Package created: {0} (id {1}), committed: {2}", package.Name, package.Id, package.Commit());

        IDeliveryMethod method = DeliveryMethodFactory.CreatePushMethod("Push at night");
        Console.WriteLine("Delivery method created: {0} (id {1}, {2})", method.Name, method.Id, method.Type);

        ITask tasks = TaskFactory.GetInstance();
        int taskId = tasks.CreateTask("Install Notepad++", 1, package.Id, method.Id);
        Console.WriteLine("Task created: id {0}; targets added: {1}", taskId, tasks.AddTargetsByName(taskId, new[] { "ALPHA", "CHARLIE" }));
        tasks.StartTask(taskId);
        IndividualTaskStatus status = tasks.GetTaskStatus(taskId);
        Console.WriteLine("Task started: {0}, status {1}", status.TaskName, status.TaskStatus);
        foreach (IndividualTaskMachineStatus machine in tasks.GetTaskMachineStatus(taskId))
            Console.WriteLine("  {0}: {1}", machine.MachineName, machine.TaskMachineStatus);

        XmlDocument exported;
        PackagePorter.PackagesToXml(new[] { (Package)package }, out exported, NullPorterCallback.GetInstance());
        Console.WriteLine("Package exported:");
        Console.WriteLine(exported.OuterXml);
        exported.SelectSingleNode("//Name").InnerText = "Notepad++ 8.6 (imported)";
        Console.WriteLine("Package imported: {0}", PackagePorter.XmlToPackages(core.ConnectionString, exported, new Uri(shareUrl).Authority, false, new Progress()));
        foreach (Package found in Package.GetAllPackagesByName("Notepad++ 8.6 (imported)", 1))
            Console.WriteLine("  {0} (id {1}): {2} {3}", found.Name, found.Id, found.PrimaryFile, found.CommandLine);
    }

    /// <summary>
    /// Serves the folder's files over HTTP on 127.0.0.1 (a free port) and gives the folder's URL.
    /// </summary>
    static string ServeFolder(string folder)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/share/";
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        new System.Threading.Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                string file = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                context.Response.ContentType = "application/octet-stream";
                if (File.Exists(file) && context.Request.HttpMethod != "HEAD")
                    context.Response.OutputStream.Write(File.ReadAllBytes(file), 0, (int)new FileInfo(file).Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return url;
    }
}
