// Stand-in for the web server (IIS): hands one HttpListener request to ASP.NET and its answer back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Microsoft.Win32.SafeHandles;

namespace AspNetHost
{
	internal class ListenerWorkerRequest : HttpWorkerRequest
	{
		private readonly HttpListenerContext context;
		private readonly HttpListenerRequest request;
		private readonly HttpListenerResponse response;
		private readonly string siteFolder;
		private readonly string filePath;
		private readonly string pathInfo;
		private readonly MemoryStream output = new MemoryStream();
		private bool headersSent;

		public ListenerWorkerRequest(HttpListenerContext context, string siteFolder)
		{
			this.context = context;
			request = context.Request;
			response = context.Response;
			this.siteFolder = siteFolder;

			// "/svc.asmx/Get": the file is the first part of the path that is a file, the rest is its path info
			string path = request.Url.AbsolutePath;
			filePath = path;
			pathInfo = string.Empty;
			int slash = path.IndexOf('/', 1);
			while (slash > 0)
			{
				if (File.Exists(MapPath(path.Substring(0, slash))))
				{
					filePath = path.Substring(0, slash);
					pathInfo = path.Substring(slash);
					break;
				}
				slash = path.IndexOf('/', slash + 1);
			}
		}

		public override string GetUriPath() { return request.Url.AbsolutePath; }
		public override string GetQueryString() { return request.Url.Query.TrimStart('?'); }
		public override byte[] GetQueryStringRawBytes() { return Encoding.UTF8.GetBytes(GetQueryString()); }
		public override string GetRawUrl() { return request.RawUrl; }
		public override string GetHttpVerbName() { return request.HttpMethod; }
		public override string GetHttpVersion() { return "HTTP/" + request.ProtocolVersion; }
		public override string GetProtocol() { return "HTTP"; }
		/// <summary>
		/// Always false here, whereas IIS reports true for a request that came over HTTPS.
		/// </summary>
		public override bool IsSecure() { return false; }
		public override string GetRemoteAddress() { return request.RemoteEndPoint.Address.ToString(); }
		public override int GetRemotePort() { return request.RemoteEndPoint.Port; }
		public override string GetLocalAddress() { return request.LocalEndPoint.Address.ToString(); }
		public override int GetLocalPort() { return request.LocalEndPoint.Port; }
		public override string GetServerName() { return request.Url.Host; }
		/// <summary>
		/// Fixed at the root here; under IIS this is the application's virtual directory, which
		/// need not be "/".
		/// </summary>
		public override string GetAppPath() { return "/"; }
		public override string GetAppPathTranslated() { return siteFolder; }
		public override string GetFilePath() { return filePath; }
		public override string GetFilePathTranslated() { return MapPath(filePath); }
		public override string GetPathInfo() { return pathInfo; }

		public override string MapPath(string virtualPath)
		{
			string relative = virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
			return Path.Combine(siteFolder, relative);
		}

		public override string GetServerVariable(string name)
		{
			switch (name)
			{
				case "APPL_PHYSICAL_PATH": return siteFolder;
				case "HTTP_USER_AGENT": return request.UserAgent;
				case "SERVER_PROTOCOL": return GetHttpVersion();
				case "HTTPS": return "off";
				// Only four names are answered here (HTTPS always "off") and every other name
				// gives null, unlike IIS, which supplies the full set of server variables.
				default: return null;
			}
		}

		public override string GetKnownRequestHeader(int index)
		{
			return request.Headers[GetKnownRequestHeaderName(index)];
		}

		public override string GetUnknownRequestHeader(string name)
		{
			return request.Headers[name];
		}

		public override string[][] GetUnknownRequestHeaders()
		{
			List<string[]> headers = new List<string[]>();
			foreach (string name in request.Headers.AllKeys)
			{
				if (GetKnownRequestHeaderIndex(name) < 0)
				{
					headers.Add(new string[] { name, request.Headers[name] });
				}
			}
			return headers.ToArray();
		}

		public override byte[] GetPreloadedEntityBody() { return null; }
		public override bool IsEntireEntityBodyIsPreloaded() { return false; }

		public override int ReadEntityBody(byte[] buffer, int size)
		{
			return request.HasEntityBody ? request.InputStream.Read(buffer, 0, size) : 0;
		}

		public override int ReadEntityBody(byte[] buffer, int offset, int size)
		{
			return request.HasEntityBody ? request.InputStream.Read(buffer, offset, size) : 0;
		}

		public override void SendStatus(int statusCode, string statusDescription)
		{
			response.StatusCode = statusCode;
			response.StatusDescription = statusDescription;
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
		}

		public override void SendUnknownResponseHeader(string name, string value)
		{
			if (headersSent)
			{
				return;
			}
			switch (name)
			{
				case "Content-Length":
				case "Transfer-Encoding":
				case "Connection":
				case "Keep-Alive":
				case "Server":
				case "Date":
					break;
				case "Set-Cookie":
					response.Headers.Add(name, value);
					break;
				default:
					response.Headers[name] = value;
					break;
			}
		}

		public override void SendResponseFromMemory(byte[] data, int length)
		{
			output.Write(data, 0, length);
		}

		public override void SendResponseFromFile(string filename, long offset, long length)
		{
			using (FileStream file = File.OpenRead(filename))
			{
				Send(file, offset, length);
			}
		}

		public override void SendResponseFromFile(IntPtr handle, long offset, long length)
		{
			using (FileStream file = new FileStream(new SafeFileHandle(handle, false), FileAccess.Read))
			{
				Send(file, offset, length);
			}
		}

		private void Send(FileStream file, long offset, long length)
		{
			file.Seek(offset, SeekOrigin.Begin);
			byte[] buffer = new byte[length < 0 ? file.Length - offset : length];
			int read = file.Read(buffer, 0, buffer.Length);
			output.Write(buffer, 0, read);
		}

		public override void FlushResponse(bool finalFlush)
		{
			// A flush that is not final sends nothing here: the whole answer is buffered and
			// written with its length at the final flush. IIS instead sends flushed output to the
			// client at once.
			if (!finalFlush)
			{
				return;
			}
			headersSent = true;
			response.ContentLength64 = output.Length;
			if (output.Length > 0)
			{
				output.WriteTo(response.OutputStream);
			}
		}

		public override void EndOfRequest()
		{
			response.Close();
		}

		public override void CloseConnection()
		{
			response.Abort();
		}
	}
}
