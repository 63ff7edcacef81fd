// Stand-in for the web server (IIS): an ASP.NET application domain (System.Web.Hosting) fed by an HttpListener.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AspNetHost
{
	/// <summary>
	/// Serves a site folder on http://127.0.0.1:port/. The listener runs inside the site's ASP.NET domain,
	/// which loads this assembly from the site's bin folder (copied there when missing).
	/// </summary>
	public class AspNetServer : MarshalByRefObject, IRegisteredObject
	{
		private HttpListener listener;
		private string siteFolder;

		public string Url { get; private set; }

		public static AspNetServer Start(string siteFolder, int port)
		{
			string site = Path.GetFullPath(siteFolder);
			string bin = Path.Combine(site, "bin");
			Directory.CreateDirectory(bin);
			string self = typeof(AspNetServer).Assembly.Location;
			string copy = Path.Combine(bin, Path.GetFileName(self));
			if (!File.Exists(copy) || File.GetLastWriteTimeUtc(copy) < File.GetLastWriteTimeUtc(self))
			{
				File.Copy(self, copy, true);
			}
			AspNetServer server = (AspNetServer)ApplicationHost.CreateApplicationHost(typeof(AspNetServer), "/", site);
			server.Listen(site, port);
			return server;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void Listen(string site, int port)
		{
			siteFolder = site.EndsWith(Path.DirectorySeparatorChar.ToString()) ? site : site + Path.DirectorySeparatorChar;
			Url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			HostingEnvironment.RegisterObject(this);
			Thread thread = new Thread(Accept);
			thread.IsBackground = true;
			thread.Start();
		}

		private void Accept()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context, siteFolder)); });
			}
		}

		public void Stop()
		{
			if (listener != null && listener.IsListening)
			{
				listener.Close();
			}
		}

		void IRegisteredObject.Stop(bool immediate)
		{
			Stop();
			HostingEnvironment.UnregisterObject(this);
		}
	}
}
