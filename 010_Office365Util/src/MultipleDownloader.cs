/*
 * Downloads URL into SavedPath\SavedFile by cutting its length into ThreadCount byte ranges. Each
 * range is fetched on its own thread into a part file, and the parts are then joined in order.
 * Callers set SavedFile and call GetResourceTotalSize so that TotalSize is known, then call
 * StartDownload, which blocks until every thread ends and reports through its out flag whether
 * each range arrived. Progress reaches NotifySizeIncreased from the worker threads as a shared
 * running total. CancelDownload aborts the threads and deletes the files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace Office365Util
{
    public class MultipleDownloader
    {
        #region Buffer
        /// <summary>
        /// The read and write chunk size; one progress event covers at most this many bytes.
        /// </summary>
        public static readonly int BUFFER_SIZE = 4096; // 4K
        #endregion Buffer

        #region Propertis

        private ProxySettings proxySettings;
	    /// <summary>
	    /// Bytes received by all threads together; Interlocked is used because several threads add
	    /// to it at once.
	    /// </summary>
	    private int m_downloadSize;
	    public string URL { get; set; }
	    public int ThreadCount { get; set; }
	    public string SavedPath { get; set; }
	    public string SavedFile { get; set; }

	    private List<DownloadThread> DownloadThreadList { get; set; }

	    public long TotalSize { get; set; }

	    /// <summary>
	    /// 按照线程数平分时，每个线程的长度
	    /// </summary>
	    private long SizePerThread
	    {
	        // Integer division: TotalSize 10 and ThreadCount 3 give 3 here and 1 in SizeRemained.
	        // A ThreadCount of 0 throws DivideByZeroException.
	        get { return TotalSize / ThreadCount; }
	    }

	    /// <summary>
	    /// 对线程数平分之后，剩余的长度均摊到最后一个线程中去
	    /// </summary>
	    private long SizeRemained
	    {
	        get { return TotalSize % ThreadCount; }
	    }

    	#endregion
        #region Event

        public delegate void SizeIncreased(int incSize);
        /// <summary>
        /// 下载大小增加时通知
        /// </summary>
        public event SizeIncreased NotifySizeIncreased;

        #endregion

        #region Contructor

        /// <summary>
        /// 使用默认的线程数下载
        /// </summary>
        /// <param name="url">文件的URL地址</param>
        /// <param name="savedPath">保存的目录</param>
        /// <param name="proxySettings">Proxy settings from DB.</param>
        public MultipleDownloader(string url, string savedPath, ProxySettings proxySettings) : this(2, url, savedPath, proxySettings) { }

        /// <param name="threadCount">线程数</param>
        /// <param name="url">文件的URL地址</param>
        /// <param name="savedPath">保存的目录</param>
        /// <param name="proxySettings">Proxy settings from DB.</param>
        public MultipleDownloader(int threadCount, string url, string savedPath, ProxySettings proxySettings)
        {
            URL = url;
            SavedPath = savedPath;
            ThreadCount = threadCount;
            this.proxySettings = proxySettings;

            m_downloadSize = 0;
            DownloadThreadList = new List<DownloadThread>();
        }

        #endregion

        #region Working...

        /// <summary>
        /// Reads only the Content-Length of one response; the body is not read, and Abort ends the
        /// request either way. It uses the argument, not the proxySettings field.
        /// </summary>
        public long GetResourceTotalSize(ProxySettings proxySettings)
        {
            WebRequest request = WebRequest.Create(URL);
            request.Proxy = proxySettings.ProxyServer;
            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    // Kept as long, so files of 2 GB and more get their whole length. It is -1
                    // when the server sends no length: no range can be formed, and StartDownload
                    // throws (AddRange refuses the negative end, so the merge finds a part missing).
                    return TotalSize = response.ContentLength;
                }
            }
            finally
            {
                if (request != null)
                {
                    request.Abort();
                }
            }
        }

        /// <summary>
        /// The ranges are inclusive offsets for the Range header. For TotalSize 10 and three
        /// threads, the threads ask for 0–3, 4–6 and 7–10. All threads start before any is joined,
        /// so they run in parallel, and the call returns after the slowest one.
        /// </summary>
        public string StartDownload(out bool successful)
        {
            successful = true;
            for (int i = 0; i < ThreadCount; i++)
            {
                DownloadThread dt = new DownloadThread
                {
                    URL = URL,
                    ThreadNum = i + 1,
                    SavedPath = SavedPath,
                    SavedFile = SavedFile,
                    DownloadFrom = i * SizePerThread,
                    DownloadTo = (i + 1) * SizePerThread,
                    ProxySettings = proxySettings
                };
                dt.DownloadSizeIncreased += dt_DownloadSizeIncreased;
                // The previous range already ends at i * SizePerThread, so this start moves one
                // byte on to avoid fetching that byte twice.
                if (i > 0)
                {
                    dt.DownloadFrom += 1;
                }
                if (i == ThreadCount - 1)
                {
                    dt.DownloadTo += SizeRemained;
                }
                DownloadThreadList.Add(dt);
            }
            DownloadThreadList.ForEach(thread => thread.Start());
            DownloadThreadList.ForEach(thread => thread.Join());
            // Any failed range clears the flag, but MergeFile still runs, so callers must check
            // successful before using the path.
            DownloadThread failedThread = DownloadThreadList.Find(thread => ! thread.Successful);
            if (failedThread != null && ! failedThread.Successful)
            {
                successful = false;
            }
            return MergeFile();
        }

        /// <summary>
        /// Runs on the worker threads, and passes the running total rather than the increment; a UI
        /// handler must marshal to its own thread.
        /// </summary>
        void dt_DownloadSizeIncreased(int incSize)
        {
            Interlocked.Add(ref m_downloadSize, incSize);
            if (NotifySizeIncreased != null)
            {
                NotifySizeIncreased(m_downloadSize);
            }
        }

        /// <summary>
        /// Aborts the workers, waits a second, then deletes every file in SavedPath whose name
        /// starts with SavedFile, parts and merged file alike. Errors in both steps are ignored.
        /// </summary>
        public void CancelDownload()
        {
            try
            {
                DownloadThreadList.ForEach(thread => thread.Abort());
            }
            catch { }
            finally
            {
                try
                {
                    Thread.Sleep(1000);
                    foreach(var file in Directory.GetFiles(SavedPath, string.Format("{0}*", SavedFile)))
                    {
                        File.Delete(file);
                    }
                }
                catch { }
            }
        }

        private class DownloadThread
        {
            private Thread m_workThread;

            public string URL { get; set; }
            public int ThreadNum { get; set; }
            public ProxySettings ProxySettings { get; set; }
            public long DownloadFrom { get; set; }
            public long DownloadTo { get; set; }
            public string SavedPath { get; set; }
            public string SavedFile { get; set; }
            public bool Successful { get; private set; }

            public event SizeIncreased DownloadSizeIncreased;

            public string FileName
            {
                // For example, SavedFile "a.exe" with ThreadNum 2 gives a.exe_part_2.dat.
                // MergeFile builds the same name itself, so the two formats must match.
                get { return Path.Combine(SavedPath, string.Format("{0}_part_{1}.dat", SavedFile, ThreadNum)); }
            }

            /// <summary>
            /// 开始执行下载任务
            /// </summary>
            public void Start()
            {
                m_workThread = new Thread(Download);
                m_workThread.Start();
            }
            /// <summary>
            /// 等待线程工作结束
            /// </summary>
            public void Join()
            {
                if (m_workThread != null)
                {
                    m_workThread.Join();
                }
            }

            /// <summary>
            /// 废弃线程
            /// </summary>
            public void Abort()
            {
                if (m_workThread != null)
                {
                    m_workThread.Abort();
                    // Set to null so that a later Join returns at once.
                    m_workThread = null;
                }
            }

            private void Download()
            {
                try
                {
                    // Set before the request, so only an exception or a non-206 answer leaves it
                    // false; a short part file may remain.
                    Successful = true;
                    HttpWebRequest request = (HttpWebRequest) WebRequest.Create(URL);
                    request.Proxy = ProxySettings.ProxyServer;
                    request.AddRange(DownloadFrom, DownloadTo);
                    using (WebResponse response = request.GetResponse())
                    {
                        // A server that ignores the Range header answers 200 with the whole file, which is
                        // no part of it: the range is marked as failed.
                        Successful = ((HttpWebResponse) response).StatusCode == HttpStatusCode.PartialContent;
                        int length = 0;
                        var buffer = new byte[BUFFER_SIZE];
                        using (var stream = response.GetResponseStream())
                        {
                            using (var fs = new FileStream(FileName, FileMode.Create))
                            {
                                while ((length = stream.Read(buffer, 0, BUFFER_SIZE)) > 0)
                                {
                                    fs.Write(buffer, 0, length);
                                    if (DownloadSizeIncreased != null)
                                    {
                                        DownloadSizeIncreased(length);
                                    }
                                }
                            }
                        }
                        request.Abort();
                    }
                }
                catch 
                {
                    Successful = false;
                }
            }
        }

        /// <summary>
        /// Copies parts 1 to ThreadCount, in ascending byte order, into a target that it
        /// overwrites. A missing part throws from FileMode.Open and leaves the target holding only
        /// the earlier parts. Each part is deleted after it is copied.
        /// </summary>
        private string MergeFile()
        {
            int length = 0;
            string fileName = null;
            var buffer = new byte[BUFFER_SIZE];
            var filePath = Path.Combine(SavedPath, SavedFile);
            using (BinaryWriter writer = new BinaryWriter(new FileStream(filePath, FileMode.Create)))
            {
                for (int i = 1; i <= ThreadCount; i++)
                {
                    fileName = Path.Combine(SavedPath, string.Format("{0}_part_{1}.dat", SavedFile, i));
                    using (BinaryReader reader = new BinaryReader(new FileStream(fileName, FileMode.Open)))
                    {
                        while ((length = reader.Read(buffer, 0, BUFFER_SIZE)) > 0)
                        {
                            writer.Write(buffer, 0, length);
                        }
                    }
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch { }
                }
            }
            return filePath;
        }

        public string SingleThreadDownload()
        {
            // One request for the whole resource, so it needs no TotalSize, ranges or progress
            // events.
            var filePath = string.Format("{0}\\{1}", SavedPath, SavedFile);
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(URL);
            using (WebResponse response = request.GetResponse())
            {
                int length = 0;
                var buffer = new byte[BUFFER_SIZE];
                using (var stream = response.GetResponseStream())
                {
                    using (var fs = new FileStream(filePath, FileMode.Create))
                    {
                        while ((length = stream.Read(buffer, 0, BUFFER_SIZE)) > 0)
                        {
                            fs.Write(buffer, 0, length);
                        }
                    }
                }
                request.Abort();
            }
            return filePath;

        }

        #endregion
    }
}
