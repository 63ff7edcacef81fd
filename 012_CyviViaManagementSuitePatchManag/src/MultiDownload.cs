/*
 * Downloads one URL as several byte ranges in parallel and joins them into a single file under
 * SavedPath. GetResourceTotalSize must run first, or TotalSize must be set by hand, because
 * StartDownload splits TotalSize into ThreadCount ranges. Each range goes to a DownloadThread that
 * writes its own numbered part file. StartDownload starts every thread and waits for all of them.
 * If nothing was cancelled or failed, MergeFile appends the part files in thread order. Progress
 * is a static counter shared by every instance, and each constructor resets it to zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
//downloads the file split into multiple threads to download.

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class MultiDownload
    {
        #region constants    

        /// <summary>
        /// Chunk size used both for reading the network stream and for copying part files during
        /// the merge.
        /// </summary>
        public static readonly int BUFFER_SIZE = 4096;

        #endregion
        #region member variable

        public string URL { get; set; }

        public int ThreadCount { get; set; }

        public int DownloadedSize
        {
            // Reads the static counter, so it adds up bytes from every MultiDownload created since
            // the last constructor reset it.
            get { return DownloadThread.DownloadedSize; }
        }

        public string SavedPath { get; set; }

        public string SavedFile
        {
            get { return URL.Substring(URL.LastIndexOf('/') + 1); }
        }

        /// <summary>
        /// Filled by StartDownload and never cleared, so CancelDownload can reach the threads
        /// through it.
        /// </summary>
        public List<Thread> DownloadThreadList { get; set; }

        public int TotalSize { get; set; }

        /// <summary>
        /// Volatile because CancelDownload sets it on one thread and StartDownload reads it after
        /// the joins.
        /// </summary>
        private volatile bool cancelled;

        /// <summary>
        /// ThreadCount must be above zero, or this division throws.
        /// </summary>
        private int SizePerThread { get { return TotalSize / ThreadCount; } } // no of bytes to be downloaded per thread.

        private int SizeRemained { get { return TotalSize % ThreadCount; } } // Remaining bytes if it is not a multiple of thread

        #endregion
        #region Constructor
       
        /// <summary>
        /// Uses two download threads by default.
        /// </summary>
        public MultiDownload(string url, string savedPath)
            : this(2, url, savedPath)
        {

        }

        /// <summary>
        ///  Creates a Mutidownload instance.
        /// </summary>
        /// <param name="threadCount">No of threads to be used for download</param>
        /// <param name="url">File full url</param>
        /// <param name="savedPath">Complete path for downloaded file</param>
        public MultiDownload(int threadCount, string url, string savedPath)
        {

            URL = url;
            SavedPath = savedPath;
            ThreadCount = threadCount;
            // Zeroes the progress counter shared with any earlier downloads.
            DownloadThread.ClearDownloadSize();
            DownloadThreadList = new List<Thread>();

        }

        #endregion

        /// <summary>
        /// Sends a plain request only to read the Content-Length header and stores it in TotalSize;
        /// a missing length reads as -1 and lands in TotalSize unchanged.
        /// </summary>
        public int GetResourceTotalSize()
        {
            WebRequest webReq = WebRequest.Create(URL);

            try
            {
                using (WebResponse webRslnt = webReq.GetResponse())
                {
                    return TotalSize = (int)webRslnt.ContentLength;
                }
            }
            finally
            {
                // Aborts the request in every case, including when GetResponse throws, so the
                // connection is released.
                if (webReq != null)
                    webReq.Abort();
            }
        }

        #region public

        /// <summary>
        /// Blocks the caller until every part has finished. For TotalSize 10 and 3 threads,
        /// SizePerThread is 3 and SizeRemained is 1, so the ranges are 0–3, 4–6 and 7–10.
        /// </summary>
        public void StartDownload()
        {
            List<DownloadThread> pieces = new List<DownloadThread>();
            for (int i = 0; i < ThreadCount; i++)
            {
                //Create the thread download object
                DownloadThread threadDownload = new DownloadThread()
                {
                    URL = URL,
                    ThreadNum = i + 1,
                    SavedPath = SavedPath,
                    SavedFile = SavedFile,
                    DownloadFrom = i * SizePerThread,
                    DownloadTo = (i + 1) * SizePerThread
                };

                //if it is in middle,we need to plus 1,because we calculate the 
                //from length as pos+1
                if (i > 0) 
                    threadDownload.DownloadFrom += 1;

                // Add the remaining bytes to the total bytes.
                if (i == ThreadCount - 1)
                    threadDownload.DownloadTo += SizeRemained;

                // Kept so the Failed flags can be checked after the joins.
                pieces.Add(threadDownload);
                DownloadThreadList.Add(new Thread(threadDownload.Download));

            }


            // Every thread is started before any join, so all ranges download at the same time.
            DownloadThreadList.ForEach(delegate (Thread thread)
            {
                thread.Start();
            });

            DownloadThreadList.ForEach(delegate (Thread thread)
            {
                thread.Join();
            });

            // Cancellation is checked before failures, so an aborted run reports as cancelled. On
            // either exception the part files stay on disk, since only MergeFile deletes them.
            if (cancelled)
                throw new OperationCanceledException("Download was cancelled.");
            if (pieces.Exists(p => p.Failed))
                throw new IOException("One or more parts failed to download.");

            //merge the file
            MergeFile();
        }

        /// <summary>
        /// The flag is set before the threads are aborted so that StartDownload throws once its
        /// joins return. Exceptions from Abort are swallowed.
        /// </summary>
        public void CancelDownload()
        {
            cancelled = true;
            try
            {
                DownloadThreadList.ForEach(delegate (Thread thread)
                {
                    thread.Abort();
                });
            }
            catch { }
        }
        #endregion
        #region private 
        /// <summary>
        /// Part files are read from 1 to ThreadCount, which is the same order as their byte ranges.
        /// FileMode.Create replaces any existing target file, and a part file that can't be deleted
        /// is left where it is.
        /// </summary>
        private void MergeFile()
        {
            int readByte = 0;
            string partFile = null;
            byte[] bufferBytes = new byte[BUFFER_SIZE];
            using (BinaryWriter writer = new BinaryWriter(new FileStream(Path.Combine(SavedPath, SavedFile), FileMode.Create)))
            {
                for (int i = 1; i <= ThreadCount; i++)
                {
                    partFile = Path.Combine(SavedPath, string.Format("{0}_part_{1}.dat", SavedFile, i));

                    using (BinaryReader reader = new BinaryReader(new FileStream(partFile, FileMode.Open)))
                    {
                        // Copies until Read returns 0, writing only the bytes actually read in
                        // each pass.
                        while ((readByte = reader.Read(bufferBytes, 0, BUFFER_SIZE)) > 0)
                        {
                            writer.Write(bufferBytes, 0, readByte);
                        }
                    }

                    try
                    {
                        File.Delete(partFile);
                    }
                    catch { }
                }
            }
        }
        #endregion


        /// <summary>
        /// Downloads one byte range into its own part file and adds each chunk it writes to the
        /// shared static progress total.
        /// </summary>
        class DownloadThread
        {

            #region Memver Variables

            //Use it to show the downloaded size. 
            private static int c_downloadSize = 0;
            /// <summary>
            /// Static, so a single lock guards the counter across every piece and every
            /// MultiDownload.
            /// </summary>
            private static object lockObj = new object();

            public string URL { get; set; }

            public int ThreadNum { get; set; }

            public int DownloadFrom { get; set; }

            public int DownloadTo { get; set; }

            public string SavedPath { get; set; }

            public string SavedFile { get; set; }

            public bool Failed { get; private set; }

            public string FileName
            {
                // Gives the same "{SavedFile}_part_{n}.dat" name that MergeFile builds for part n.
                get { return Path.Combine(SavedPath, string.Format("{0}_part_{1}.dat", SavedFile, ThreadNum)); }
            }

            public static int DownloadedSize
            {
                get { return c_downloadSize; }
            }
            #endregion

            private static void IncrementDownloadSize(int size)
            {
                lock (lockObj)
                {
                    c_downloadSize += size;
                }
            }

            internal static void ClearDownloadSize()
            {
                c_downloadSize = 0;
            }

            public void Download()
            {
                try
                {
                    // Any exception in the request, read or write is caught below, so the thread
                    // ends normally and only Failed reports the error.
                    HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(URL);

                    //add header range
                    webReq.AddRange(DownloadFrom, DownloadTo);

                    //interpert web response
                    using (WebResponse webRslnt = webReq.GetResponse())
                    {
                        int readbyteSize = 0;
                        
                        byte[] bytes = new byte[BUFFER_SIZE];

                        //read web file
                        using (Stream stream = webRslnt.GetResponseStream())
                        {
                            using (FileStream fileStream = new FileStream(FileName, FileMode.Create))
                            {
                                //read the byte 
                                while ((readbyteSize = stream.Read(bytes, 0, BUFFER_SIZE)) > 0)
                                {
                                    fileStream.Write(bytes, 0, readbyteSize);
                                    // Progress is counted per chunk as it is written, so
                                    // DownloadedSize rises while parts are still in flight.
                                    IncrementDownloadSize(readbyteSize);
                                }
                            }
                        }
                        webReq.Abort();
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged and marked, so StartDownload can stop before the merge.
                    Failed = true;
                    // The exception text goes to SCAPLogger; the thread itself ends without
                    // rethrowing.
                    SCAPLogger.AddLogEntry(e.ToString());
                }
            }
        }
    }
}
